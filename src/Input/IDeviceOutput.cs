/*
 * Device output contract that sets low and high frequency motor speeds.
 */
namespace ObnoZo.Input
{
    public interface IDeviceOutput
    {
        void SetMotorSpeeds( float lowFrequency, float highFrequency );
    }
}
