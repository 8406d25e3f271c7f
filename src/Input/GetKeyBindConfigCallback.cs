/*
 * Callback that maps a device type and an integer key type to its bound KeyBindCode.
 */
namespace ObnoZo.Input
{
    public delegate KeyBindCode GetKeyBindConfigCallback( DeviceInputType inputType, int keyType );
}
