/*
 * Exercises the animation helpers: playing a trigger and waiting for a state exit, a
 * self-destroying effect whose clip events set triggers, and hands that catch, release and hand
 * over props from events added to clips. Each object is wired through Host.Set before SetActive,
 * so its components wake with their references in place. Host plays the running animator's part:
 * TakeTrigger, ExitState, ExitStateMachine and FireEvents stand for what the engine would report,
 * and Step advances a frame and applies pending Destroy calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObnoZo.Graphics;
using ObnoZo.Graphics.Locator;
using UniRx.Triggers;
using UnityEngine;
using Xunit;

namespace ObnoZo.Tests
{
    public sealed class AnimationTests : SceneTest
    {
        sealed class Binders : ILocatorBinderCollection
        {
            public Dictionary<string, ILocatorBinder> Map = new();
            /// <summary>
            /// An id that is not in the map gives false and a null binder.
            /// </summary>
            public bool TryGetLocatorBinder(string id, out ILocatorBinder binder) => Map.TryGetValue(id, out binder);
        }

        /// <summary>
        /// Every animator here also gets UniRx's ObservableStateMachineTrigger, the state machine
        /// behaviour that turns state enter and exit callbacks into observable streams.
        /// </summary>
        static Animator Animator(GameObject gameObject)
        {
            var animator = gameObject.AddComponent<Animator>();
            Host.AddBehaviour<ObservableStateMachineTrigger>(animator);
            return animator;
        }

        /// <summary>
        /// Reads completion without awaiting, so a test can check a task between frames; an
        /// unfinished task reads false.
        /// </summary>
        static bool Done(Cysharp.Threading.Tasks.UniTask task) => task.GetAwaiter().IsCompleted;

        [Fact]
        public void PlayAnimationSetsTheTriggerAndEndsOnItsStateExitOrOnDestroy()
        {
            var animator = Animator(Host.Build("Actor"));
            animator.gameObject.SetActive(true);

            // The call sets the "Open" trigger at once; the task stays pending through another
            // state's exit and completes only when "Open" itself exits.
            var play = animator.PlayAnimation("Open");
            Assert.True(Host.TakeTrigger(animator, "Open"));
            Host.ExitState(animator, "Idle");
            Assert.False(Done(play));
            Host.ExitState(animator, "Open");
            Assert.True(Done(play));

            var wait = animator.WaitStateExit("Close");
            // With two names the trigger and the awaited state differ: exiting "Go" leaves this
            // pending because it waits for "Walk".
            var named = animator.PlayAnimation("Go", "Walk");
            Host.ExitState(animator, "Go");
            Host.ExitState(animator, "Close");
            Assert.True(Done(wait));
            Assert.False(Done(named));
            // Destroy takes effect at the next step, and the pending task then completes even
            // though "Walk" never exited.
            UnityEngine.Object.Destroy(animator.gameObject);
            Host.Step();
            Assert.True(Done(named));
        }

        [Fact]
        public void PlayOnceDestroysOnExitAndAnEventSetsItsTrigger()
        {
            var gameObject = Host.Build("Effect");
            var animator = Animator(gameObject);
            // The receiver turns a clip event named SetTrigger into a trigger named by the event's
            // string parameter, here "Flash".
            Host.Set(gameObject.AddComponent<AnimationTriggerEventReceiver>(), "m_Animator", animator);
            Host.Set(gameObject.AddComponent<PlayOnceAnimation>(), "m_Animator", animator);
            gameObject.SetActive(true);
            Host.Step();

            var clip = Host.Asset<AnimationClip>("Hit");
            clip.AddEvent(new AnimationEvent { functionName = "SetTrigger", stringParameter = "Flash" });
            Host.FireEvents(animator, clip);
            Assert.True(Host.TakeTrigger(animator, "Flash"));

            // Leaving the whole state machine makes PlayOnceAnimation destroy its object; after
            // the step Unity's overloaded == reports the destroyed object as null.
            Host.ExitStateMachine(animator);
            Host.Step();
            Assert.True(gameObject == null);
        }

        /// <summary>
        /// Builds a sheet named like the clip it serves, with one right-hand event and an empty
        /// left list. EventType is a private nested enum, so it is found by reflection and the int
        /// converted with Enum.ToObject; below, 0 yields CatchByRightHand and 1 ReleaseByRightHand.
        /// Host.Set returns the object it set, so the last call gives the sheet.
        /// </summary>
        static AnimationCatchEventSheet Sheet(string name, int eventType, string prop, string locator, string transfer)
        {
            var catchEvent = new AnimationCatchEventSheet.CatchEvent();
            var type = typeof(AnimationCatchEventSheet.CatchEvent).GetNestedType("EventType", System.Reflection.BindingFlags.NonPublic);
            Host.Set(catchEvent, "m_EventType", Enum.ToObject(type, eventType));
            Host.Set(catchEvent, "m_TargetProp", prop);
            Host.Set(catchEvent, "m_LocatorName", locator);
            Host.Set(catchEvent, "m_TransferLocatorName", transfer);
            var sheet = Host.Asset<AnimationCatchEventSheet>(name);
            Host.Set(sheet, "m_RightEventList", new[] { catchEvent });
            return Host.Set(sheet, "m_LeftEventList", new AnimationCatchEventSheet.CatchEvent[0]);
        }

        [Fact]
        public void HandsCatchReleaseAndHandOverPropsFromClipEvents()
        {
            var body = Host.Build("Body");
            var hand = Host.Build("Hand", body.transform).transform;
            hand.gameObject.SetActive(true);
            var animator = Animator(body);
            animator.runtimeAnimatorController = new RuntimeAnimatorController();
            var clips = new[] { "Grab", "Put", "Idle" }.Select(name => Host.Asset<AnimationClip>(name)).ToArray();
            foreach (var clip in clips)
            {
                Host.AddClip(animator.runtimeAnimatorController, clip);
            }
            Host.Set(Host.AddBehaviour<CatchStateMachineBehaviour>(animator), "m_EventSheetList",
                new[] { Sheet("Grab", 0, "Cup", "Handle", ""), Sheet("Put", 1, "", "", "Table") });
            var receiver = body.AddComponent<HandBindEventReceiver>();
            var controller = body.AddComponent<HumanLocatorController>();
            Host.Set(controller, "m_Animator", animator);
            Host.Set(controller, "m_HandBindEventReceiver", receiver);
            Host.Set(controller, "m_RightHandLocatorTransforms", new[] { hand });
            Host.Set(controller, "m_LeftHandLocatorTransforms", new Transform[0]);
            body.SetActive(true);

            var cup = Host.Build("Cup");
            var handle = Host.Build("Handle", cup.transform);
            handle.transform.localPosition = Vector3.up;
            handle.SetActive(true);
            var binder = cup.AddComponent<LocatorBinder>();
            Host.Set(binder, "m_SubLocatorTransforms", new[] { handle.transform });
            cup.SetActive(true);
            var table = new GameObject("Table").transform;
            table.position = new Vector3(0, 0, 5);
            controller.LocatorBinderCollection = new Binders { Map = { ["Cup"] = binder } };
            controller.TransferLocators = new Dictionary<string, ILocator> { ["Table"] = LocatorFactory.Create(table) };
            Host.Step();
            // Once the body wakes and a step passes, each clip with a same-named sheet carries one
            // generated event; Idle has no sheet and gets none.
            Assert.Equal("CatchByRightHand", Host.Events(clips[0]).Single().functionName);
            Assert.Equal("ReleaseByRightHand", Host.Events(clips[1]).Single().functionName);
            Assert.Empty(Host.Events(clips[2]));

            // Firing the Grab events catches the Cup by its Handle sublocator: after the hand
            // moves and a frame passes, the handle, one unit above the cup's origin, sits exactly
            // on the hand.
            void Catch(Vector3 to)
            {
                Host.FireEvents(animator, clips[0]);
                hand.position = to;
                Host.Step();
                Assert.Equal(to, handle.transform.position);
            }

            Catch(new Vector3(1, 2, 3));
            // Release hands the cup to the Table transfer locator and puts the handle on the table
            // at once, with no step.
            Host.FireEvents(animator, clips[1]);
            Assert.Equal(table.position, handle.transform.position);

            Catch(Vector3.one);
            // ReleaseAllProps drops the cup where it is, so moving the hand back no longer carries
            // it.
            controller.ReleaseAllProps();
            hand.position = Vector3.zero;
            Host.Step();
            Assert.Equal(Vector3.one, handle.transform.position);

            Catch(Vector3.right);
            // Destroying the controller lets go as well: once the destroy has run, a later hand
            // move leaves the handle where it was.
            UnityEngine.Object.Destroy(controller);
            Host.Step();
            hand.position = Vector3.zero;
            Host.Step();
            Assert.Equal(Vector3.right, handle.transform.position);
        }
    }
}
