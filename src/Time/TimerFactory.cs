/*
 * Awaits a new pausable timer, optionally made to follow a pauser for the length of the wait;
 * cancellation also ends the wait normally, so the link is still removed.
 */
using Cysharp.Threading.Tasks;
using ObnoZo.Time;
using System.Threading;

namespace ObnoZo.Time
{
    public static class TimerFactory
    {
        public async static UniTask WaitWithUnityTime(float seconds, IReadOnlyPausable pauser = null, CancellationToken cancellationToken = default)
        {
            var timer = new PausableTimer();

            System.IDisposable disposable = null;
            if (pauser != null)
            {
                disposable = pauser.Subscribe(timer);
            }

            await timer.Wait(seconds, cancellationToken);

            disposable?.Dispose();
        }
    }
}
