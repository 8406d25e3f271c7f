/*
 * Checks tweeners that move, rotate and scale a transform, fade an image, and change a camera's
 * field of view and an audio volume. The checks cover delay and duration, the default and chosen
 * easing curves, and pausing. They also cover how a running transition ends when superseded,
 * cancelled, given zero duration or destroyed. Time passes in quarter-second Host steps, and each
 * returned UniTask is checked for completion without awaiting it.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using ObnoZo.Tween;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ObnoZo.Tests
{
    public sealed class TweenTests : SceneTest
    {
        const float Frame = 0.25f;

        /// <summary>Adds the target component first, then the tweener, as a scene holds them.</summary>
        static T Tweener<T>(Transform parent = null, Type target = null, params (string Field, object Value)[] fields) where T : TweenerBase
        {
            var gameObject = Host.Build(typeof(T).Name, parent);
            if (target != null)
            {
                // The target is added first so it exists when the tweener component is added and
                // activated.
                gameObject.AddComponent(target);
            }
            var tweener = gameObject.AddComponent<T>();
            foreach (var (field, value) in fields)
            {
                Host.Set(tweener, field, value);
            }
            gameObject.SetActive(true);
            return tweener;
        }

        /// <summary>
        /// Checks completion without awaiting, so a test never blocks on a task.
        /// </summary>
        static bool Done(UniTask task) => task.GetAwaiter().IsCompleted;

        [Fact]
        public void EachTweenerPassesHalfwayAndReachesItsDestinationAfterDelayAndDuration()
        {
            var parent = Host.Build("Parent").transform;
            // The children sit at the local origin, so the world tween starts at x 10 and the
            // local one at 0.
            parent.position = new Vector3(10, 0, 0);
            parent.gameObject.SetActive(true);
            var world = Tweener<PositionTweener>(parent);
            var local = Tweener<PositionTweener>(parent);
            var rotation = Tweener<RotationTweener>();
            var scale = Tweener<ScaleTweener>();
            var alpha = Tweener<AlphaTweener>(null, typeof(Image));
            var fov = Tweener<FovTweener>(null, typeof(Camera));
            // The volume is the rate times m_MaxVolume 0.8, so rate 0.5 ends at 0.4. Starting from
            // the source's volume of 1, halfway is 0.7.
            var volume = Tweener<AudioSourceVolumeRateTweener>(null, null, ("m_MaxVolume", 0.8f));

            // Default AccelDecel easing gives the halfway value at half the duration.
            var kinds = new (UniTask Task, Func<float> Read, float Half, float End)[]
            {
                (world.StartTransition(new Vector3(20, 0, 0), true, 1f, Frame), () => world.transform.position.x, 15f, 20f),
                (local.StartTransition(new Vector3(4, 0, 0), false, 1f, Frame), () => local.transform.localPosition.x, 2f, 4f),
                (rotation.StartTransition(Quaternion.Euler(0, 90, 0), false, 1f, Frame), () => Quaternion.Angle(Quaternion.identity, rotation.transform.localRotation), 45f, 90f),
                (scale.StartTransition(new Vector3(3, 3, 3), 1f, Frame), () => scale.transform.localScale.x, 2f, 3f),
                (alpha.StartTransition(0f, 1f, Frame), () => alpha.GetComponent<Image>().color.a, 0.5f, 0f),
                (fov.StartTransition(30f, 1f, Frame), () => fov.GetComponent<Camera>().fieldOfView, 45f, 30f),
                (volume.StartTransition(0.5f, 1f, Frame), () => volume.GetComponent<AudioSource>().volume, 0.7f, 0.4f),
            };

            // Three steps are 0.75 s: the 0.25 s delay plus half of the one-second duration. Each
            // value is therefore midway, for example 10 to 20 gives 15.
            Host.Step(3, Frame);
            foreach (var kind in kinds)
            {
                Assert.Equal(kind.Half, kind.Read(), 3);
            }
            // At 1.0 s no task has finished. The fifth step reaches 1.25 s, which is the delay
            // plus the full duration.
            Host.Step(Frame);
            Assert.DoesNotContain(kinds, kind => Done(kind.Task));
            Host.Step(Frame);
            foreach (var kind in kinds)
            {
                Assert.Equal(kind.End, kind.Read(), 3);
                Assert.True(Done(kind.Task));
            }
        }

        [Fact]
        public void TweenerEasesHoldsWhilePausedAndEndsOnSupersedeCancelZeroDurationOrDestroy()
        {
            var fov = Tweener<FovTweener>(null, typeof(Camera),
                ("m_EnterInterpolateType", InterpolateType.Accel), ("m_ExitInterpolateType", InterpolateType.Decel));
            var camera = fov.GetComponent<Camera>();

            // Accel eases from the camera's default 60 toward 20 with the change growing as the
            // square of elapsed time. At 0.5 s that is 40 × 0.25 = 10, leaving 50.
            var enter = fov.StartTransition(20f, 1f);
            Host.Step(2, Frame);
            Assert.Equal(50f, camera.fieldOfView, 3);
            fov.Pause();
            // Paused steps do not advance the curve.
            Host.Step(4, Frame);
            Assert.Equal(50f, camera.fieldOfView, 3);
            fov.Resume();
            Host.Step(Frame);
            // At 0.75 s the square is 0.5625, a change of 22.5 from 60, which gives 37.5.
            Assert.Equal(37.5f, camera.fieldOfView, 3);

            // The new transition starts where the old one stands; the old task completes normally.
            var exit = fov.StartTransition(10f, 1f, isExit: true);
            Assert.True(Done(enter));
            enter.GetAwaiter().GetResult();
            // Decel eases from 37.5 toward 10. At 0.5 s the curve gives 1 - 0.5² = 0.75 of the
            // 27.5 change, so 37.5 - 20.625 = 16.875.
            Host.Step(2, Frame);
            Assert.Equal(16.875f, camera.fieldOfView, 3);

            var source = new CancellationTokenSource();
            var cancelled = fov.StartTransition(60f, 1f, cancellationToken: source.Token);
            Assert.True(Done(exit));
            // The cancelled transition completes without moving the camera, which stays at 16.875.
            source.Cancel();
            Host.Step(Frame);
            Assert.True(Done(cancelled));
            Assert.Equal(16.875f, camera.fieldOfView, 3);

            // Zero duration sets the end value at once and completes, even with a 5 s delay given.
            Assert.True(Done(fov.StartTransition(90f, 0f, 5f)));
            Assert.Equal(90f, camera.fieldOfView);

            // A caller resumed by a superseded task may start the next transition at once.
            async UniTask Chain()
            {
                await fov.StartTransition(20f, 1f);
                await fov.StartTransition(0f, 1f);
            }
            var chain = Chain();
            Host.Step(Frame);
            // The call to 60 supersedes Chain's first transition, which resumes Chain. Chain at
            // once starts its transition to 0, superseding this call, so this task is already
            // done. The transition to 0 then runs its full second over the next four steps.
            Assert.True(Done(fov.StartTransition(60f, 1f)));
            Host.Step(4, Frame);
            Assert.True(Done(chain));
            Assert.Equal(0f, camera.fieldOfView);

            var destroyed = fov.StartTransition(0f, 1f);
            // Destroying the object mid-transition still completes the task instead of leaving it
            // pending.
            UnityEngine.Object.Destroy(fov.gameObject);
            Host.Step(Frame);
            Assert.True(Done(destroyed));
        }
    }
}
