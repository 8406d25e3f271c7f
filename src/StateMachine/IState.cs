using System;
using ObnoZo.Time;

namespace ObnoZo.StateMachine
{
    /// <summary>
    /// Update receives elapsed seconds; once IsFinished is true the owner moves on and disposes the
    /// state.
    /// </summary>
    public interface IState : IPausable, IDisposable
    {
        /// <summary>
        /// ステートが終了したか
        /// </summary>
        bool IsFinished { get; }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="deltaSeconds">デルタ時間（単位：秒）</param>
        void Update( float deltaSeconds );
    }
}
