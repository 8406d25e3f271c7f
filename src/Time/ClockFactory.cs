/*
 * Hands out a new pausable clock that ticks once per Unity frame.
 */
namespace ObnoZo.Time
{
    public static class ClockFactory
    {
        public static IPausableClock CreateUnityUpdateClock()
        {
            return new UnityUpdateClock();
        }
    }
}
