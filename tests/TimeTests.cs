/*
 * Checks pause support and timing. It covers a pausable behaviour's hook order, a composite that
 * stops and restores Animator speeds and feeds followers, and an update clock and a wait that
 * count only unpaused frame time. It also checks a state machine that runs its states in sequence
 * on such a clock. Time advances only through Host steps of a quarter second, so each assertion
 * can be traced frame by frame.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using ObnoZo.StateMachine;
using ObnoZo.Time;
using UniRx;
using UnityEngine;
using Xunit;

namespace ObnoZo.Tests
{
    public sealed class TimeTests : SceneTest
    {
        const float Frame = 0.25f;

        /// <summary>
        /// Logs each hook with the IsPausing value seen at that moment, which shows whether the
        /// flag changes before or after the hook.
        /// </summary>
        sealed class Recorder : PausableBehaviour
        {
            public readonly List<string> Log = new();
            protected override void OnPausing() => Log.Add("pausing:" + IsPausing.Value);
            protected override void OnPaused() => Log.Add("paused:" + IsPausing.Value);
            protected override void OnResuming() => Log.Add("resuming:" + IsPausing.Value);
            protected override void OnResumed() => Log.Add("resumed:" + IsPausing.Value);
        }

        sealed class Machine : StateMachineBase
        {
            public readonly List<IState> States = new();
            /// <summary>
            /// Counts Dispose calls so the test can check the machine was disposed exactly once on
            /// finishing.
            /// </summary>
            public int Disposes;
            /// <summary>
            /// Hands the machine its states in list order.
            /// </summary>
            protected override IEnumerable<IState> GetStateEnumerable() => States;

            public override void Dispose()
            {
                Disposes++;
                base.Dispose();
            }
        }

        static Animator Animator(float speed)
        {
            var animator = Make<Animator>();
            animator.speed = speed;
            return animator;
        }

        [Fact]
        public void PausableHooksRunInOrderAndCompositeStopsAndRestoresAnimators()
        {
            var recorder = Make<Recorder>();
            // The subscription logs the current value at once, which becomes the first entry,
            // "is:False".
            recorder.IsPausing.Subscribe(p => recorder.Log.Add("is:" + p));
            var slow = Animator(0.5f);
            var fast = Animator(2f);
            var group = new CompositePausables();
            group.Add(slow);
            group.Add(fast);
            group.Add(recorder);

            group.Pause();
            // The second Pause adds nothing to the log, because a pauser that is already pausing
            // ignores it.
            group.Pause();
            var late = Animator(1.5f);
            // An animator added while paused is not stopped, and Resume leaves its speed of 1.5
            // untouched.
            group.Add(late);
            Assert.Equal((0f, 0f, 1.5f), (slow.speed, fast.speed, late.speed));
            group.Resume();
            Assert.Equal((0.5f, 2f, 1.5f), (slow.speed, fast.speed, late.speed));
            // Pausing calls OnPausing before the flag turns true and OnPaused after; resuming
            // mirrors this order.
            Assert.Equal(new[] { "is:False", "pausing:False", "is:True", "paused:True", "resuming:True", "is:False", "resumed:False" }, recorder.Log);

            // A follower takes the pauser's state as it subscribes, then follows until disposed.
            var follower = new CompositePausables();
            group.Pause();
            var link = group.Subscribe(follower);
            Assert.True(follower.IsPausing.Value);
            group.Resume();
            Assert.False(follower.IsPausing.Value);
            link.Dispose();
            group.Pause();
            Assert.False(follower.IsPausing.Value);
        }

        [Fact]
        public void ClockGivesUnpausedFrameTimesUntilDisposed()
        {
            var clock = ClockFactory.CreateUnityUpdateClock();
            var times = new List<float>();
            // Records the seconds reported by each clock update.
            clock.OnUpdated.Subscribe(times.Add);

            Host.Step(Frame);
            clock.Pause();
            Host.Step(2, Frame);
            clock.Resume();
            Host.Step(0.5f);
            clock.Dispose();
            Host.Step(Frame);

            // Only the first 0.25 s frame and the 0.5 s frame are reported. The two paused frames
            // and the frame after Dispose are not.
            Assert.Equal(new[] { Frame, 0.5f }, times);
        }

        [Fact]
        public void WaitCountsUnpausedFrameTimeAndEndsQuietlyOnCancel()
        {
            var pauser = new CompositePausables();
            // Waits one second of frame time, counted only while the pauser is not pausing. One
            // frame before the pause gives 0.25 and the four paused frames add nothing. Two more
            // frames reach 0.75, and the next completes the wait at 1.0.
            var wait = TimerFactory.WaitWithUnityTime(1f, pauser);
            Host.Step(Frame);
            pauser.Pause();
            Host.Step(4, Frame);
            pauser.Resume();
            Host.Step(2, Frame);
            Assert.False(wait.GetAwaiter().IsCompleted);
            Host.Step(Frame);
            Assert.True(wait.GetAwaiter().IsCompleted);

            var source = new CancellationTokenSource();
            // Cancelling does not throw: the task completes and GetResult returns normally.
            var cancelled = TimerFactory.WaitWithUnityTime(10f, cancellationToken: source.Token);
            source.Cancel();
            Host.Step(Frame);
            Assert.True(cancelled.GetAwaiter().IsCompleted);
            cancelled.GetAwaiter().GetResult();
        }

        [Fact]
        public void MachineRunsStatesInOrderOnAClockAndPausesWithIt()
        {
            var log = new List<string>();
            var observed = new Subject<Unit>();
            var mainEnd = new Subject<Unit>();
            var never = new Subject<Unit>();
            // Its source never completes, so this state ends only when the parallel state ends it.
            // Meanwhile it logs "sub" on each update.
            var sub = new ObserverState<Unit>(never);
            sub.OnUpdated.Subscribe(_ => log.Add("sub"));
            var timerPause = new CompositePausables();
            var machine = new Machine();
            machine.States.Add(new InstantState(() => log.Add("instant")));
            machine.States.Add(new AsyncState(async token =>
            {
                log.Add("async");
                await TimerFactory.WaitWithUnityTime(1f, timerPause, token);
                log.Add("waited");
            }, timerPause));
            machine.States.Add(new ObserverState<Unit>(observed));
            // The parallel state's first member decides when it ends: completing mainEnd finishes
            // it while sub is still running.
            machine.States.Add(new ParallelState(new ObserverState<Unit>(mainEnd), sub));
            var clock = ClockFactory.CreateUnityUpdateClock();
            var finished = false;
            // Completion of the run sets finished.
            machine.RunUntilFinish(clock).Subscribe(_ => { }, () => finished = true);

            Host.Step(2, Frame);
            Assert.Equal(new[] { "instant", "async" }, log);
            clock.Pause();
            Host.Step(8, Frame);
            Assert.True(machine.IsPausing.Value);
            Assert.Equal(new[] { "instant", "async" }, log);
            clock.Resume();
            Host.Step(4, Frame);
            Assert.Equal(new[] { "instant", "async", "waited" }, log);

            Host.Step(3, Frame);
            observed.OnCompleted();
            Host.Step(3, Frame);
            Assert.False(finished);
            // Completing observed alone did not finish the run, because the machine is then in the
            // parallel state until mainEnd completes.
            mainEnd.OnCompleted();
            Host.Step(Frame);
            Assert.True(finished);
            Assert.Contains("sub", log);

            // The finished machine was disposed once; the clock runs on without it.
            Host.Step(2, Frame);
            clock.Pause();
            Assert.False(machine.IsPausing.Value);
            Assert.Equal(1, machine.Disposes);
        }
    }
}
