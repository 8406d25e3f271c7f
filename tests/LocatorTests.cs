/*
 * Checks that objects follow a target transform. A LocatorBinder follows a locator made from that
 * transform, either by its own pose plus an offset or by lining up a named sub-locator. A
 * SnappingObject follows an anchor. Each check advances the scene with Host.Step, moves the
 * target, and then looks at whether the follower moved on the next step. Following stops after
 * UnBind (from either side) or FinishSnapping. Match aligns once and does not follow.
 */
using ObnoZo.Graphics;
using ObnoZo.Graphics.Locator;
using UnityEngine;
using Xunit;

namespace ObnoZo.Tests
{
    public sealed class LocatorTests : SceneTest
    {
        /// <summary>
        /// Unity's Vector3 == allows a small tolerance, so rounding from the rotation arithmetic
        /// does not fail the comparison.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual) => Assert.True(expected == actual, $"{expected} != {actual}");

        /// <summary>
        /// Unity's Quaternion == compares through the dot product with a tolerance, so equal turns
        /// built by different multiplications still match.
        /// </summary>
        static void Near(Quaternion expected, Quaternion actual) => Assert.True(expected == actual, $"{expected} != {actual}");

        /// <summary>
        /// The target sits at (5,0,0) turned 90° about y. The offsets used are along Vector3.up,
        /// which a turn about y leaves unchanged, so the expected follower position is simply
        /// (5,1,0).
        /// </summary>
        static Transform Target()
        {
            var target = new GameObject("Target").transform;
            target.position = new Vector3(5, 0, 0);
            target.rotation = Quaternion.Euler(0, 90, 0);
            return target;
        }

        [Fact]
        public void LocatorBinderFollowsThroughItselfOrASubLocatorUntilUnbound()
        {
            var target = Target();
            var locator = LocatorFactory.Create(target);
            var prop = Host.Build("Prop").transform;
            var tip = Host.Build("Tip", prop).transform;
            tip.localPosition = Vector3.up;
            tip.localRotation = Quaternion.Euler(90, 0, 0);
            tip.gameObject.SetActive(true);
            var binder = prop.gameObject.AddComponent<LocatorBinder>();
            // The sub-locator list is written while prop is still inactive; prop is activated only
            // afterwards.
            Host.Set(binder, "m_SubLocatorTransforms", new[] { tip });
            prop.gameObject.SetActive(true);

            // Binding with an offset places prop at target position plus offset, (5,0,0)+(0,1,0) =
            // (5,1,0). Its rotation is the target rotation times the given turn. The locator
            // records this binder as its Binder.
            binder.Bind(locator, Vector3.up, Quaternion.Euler(0, 0, 90));
            Assert.Same(binder, locator.Binder);
            Host.Step();
            Near(new Vector3(5, 1, 0), prop.position);
            Near(target.rotation * Quaternion.Euler(0, 0, 90), prop.rotation);
            // The target moves after the bind, and prop moves to (0,1,0) on the next step, so the
            // bind follows every step rather than snapping once.
            target.position = Vector3.zero;
            Host.Step();
            Near(Vector3.up, prop.position);

            // Binding by the sub-locator's name makes the tip, not prop, coincide with the target,
            // so prop is moved by whatever puts its child there.
            binder.Bind("Tip", locator);
            Host.Step();
            Near(target.position, tip.position);
            Near(target.rotation, tip.rotation);
            // After the locator side unbinds, the target moves to (1,0,0) but the tip stays at
            // zero.
            locator.UnBind();
            target.position = Vector3.right;
            Host.Step();
            Near(Vector3.zero, tip.position);

            // Unbinding from the binder side also clears the locator's Binder.
            binder.Bind(locator);
            binder.UnBind();
            Assert.Null(locator.Binder);
            Host.Step();
            Near(Vector3.zero, tip.position);

            // Match aligns the sub-locator at once, turned to the target too, and does not follow.
            target.rotation = Quaternion.Euler(0, 0, 45);
            binder.Match("Tip", locator);
            Near(target.position, tip.position);
            Near(target.rotation, tip.rotation);
            // The target is at (1,0,0) when Match runs, so the tip stays at (1,0,0) after the
            // target moves back to zero.
            target.position = Vector3.zero;
            Host.Step();
            Near(Vector3.right, tip.position);
        }

        [Fact]
        public void SnappingObjectFollowsItsAnchorUntilFinished()
        {
            var anchor = Target();
            var snapping = Make<SnappingObject>();
            // The anchor rotation times the 90° turn about x gives the expected rotation, and
            // (5,0,0)+up gives (5,1,0).
            snapping.StartSnapping(anchor, Vector3.up, Quaternion.Euler(90, 0, 0));
            Host.Step();
            Near(new Vector3(5, 1, 0), snapping.transform.position);
            Near(anchor.rotation * Quaternion.Euler(90, 0, 0), snapping.transform.rotation);
            anchor.position = Vector3.zero;
            Host.Step();
            Near(Vector3.up, snapping.transform.position);

            // After FinishSnapping the anchor moves to (1,1,1) but the object stays at (0,1,0).
            snapping.FinishSnapping();
            anchor.position = Vector3.one;
            Host.Step();
            Near(Vector3.up, snapping.transform.position);
        }
    }
}
