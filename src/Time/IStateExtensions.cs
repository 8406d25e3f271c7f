using ObnoZo.StateMachine;
using ObnoZo.Time;
using UniRx;

namespace ObnoZo.Time
{
    public static class IStateExtensions
    {
        /// <summary>
        /// Updates the state from the clock and mirrors the clock's pause onto it. When the state
        /// finishes, it is disposed, no longer updated, and one value is emitted.
        /// </summary>
        public static System.IObservable<Unit> RunUntilFinish(this IState state, IClock clock)
        {
            var isFinished = new AsyncSubject<Unit>();
            var pauseDisposable = clock.Subscribe(state);

            System.IDisposable updateDisposable = null;
            updateDisposable = clock.OnUpdated.Subscribe(deltaSeconds =>
            {
                state.Update(deltaSeconds);

                if (state.IsFinished)
                {
                    updateDisposable.Dispose();
                    pauseDisposable.Dispose();
                    state.Dispose();

                    // AsyncSubject emits on completion and replays to anyone who subscribes later.
                    isFinished.OnNext(Unit.Default);
                    isFinished.OnCompleted();
                }
            });

            return isFinished;
        }
    }
}
