/*
 * Makes a pausable follow a pauser's IsPausing, pausing or resuming it on each change, until the
 * returned subscription is disposed.
 */
using UniRx;

namespace ObnoZo.Time
{
    public static class IPausableExtensions
    {
        public static System.IDisposable Subscribe(this IReadOnlyPausable pauser, IPausable pausable)
        {
            return pauser.IsPausing.Subscribe(isPausing =>
            {
                if (isPausing)
                {
                    pausable.Pause();
                }
                else
                {
                    pausable.Resume();
                }
            });
        }
    }
}
