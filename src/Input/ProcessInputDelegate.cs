/*
 * Input callback with the same parameters and bool result as IInputtable.Input.
 */
namespace ObnoZo.Input
{
    public delegate bool ProcessInputDelegate( IDeviceInput input, double deltaSeconds, double mouseDeltaSeconds );
}
