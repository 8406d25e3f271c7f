/*
 * Kinds of input device: keyboard, XInput pad and DualShock pad.
 */
namespace ObnoZo.Input
{
    public enum DeviceInputType
    {
        Keyboard,
        XInput,
        DualShock,
    }
}
