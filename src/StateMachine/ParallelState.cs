/*
 * Runs a main state and a sub state side by side and ends when the main state finishes; both
 * states are disposed with this one.
 */
using ObnoZo.Time;
using UniRx;

namespace ObnoZo.StateMachine
{
    /// <summary>
    /// メイン状態が完了するまでサブ状態が遷移を続ける並列状態です
    /// </summary>
    public sealed class ParallelState : PausableStateBase
    {
        private IState MainState { get; }
        private IState SubState { get; }

        public ParallelState(IState mainState, IState subState)
        {
            MainState = mainState;
            SubState = subState;
            this.Subscribe(MainState).AddTo(Disposables);
            this.Subscribe(SubState).AddTo(Disposables);
            Disposables.Add(MainState);
            Disposables.Add(SubState);
        }

        protected override void UpdateImpl(float deltaSeconds)
        {
            // The main state updates first, so the tick in which it finishes also sets IsFinished.
            if (MainState.IsFinished == false)
            {
                MainState.Update(deltaSeconds);
            }

            if (MainState.IsFinished)
            {
                IsFinished = true;
            }

            // The sub state still gets this tick even when the main state has just finished, and
            // the sub state finishing does not end this state.
            if (SubState.IsFinished == false)
            {
                SubState.Update(deltaSeconds);
            }
        }
    }
}
