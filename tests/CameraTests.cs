/*
 * Checks the main camera: it registers as ICamera on waking, fits a 16:9 viewport inside any
 * screen each frame, tweens field of view, position and rotation, shakes, and holds both tweens
 * and shake while paused. The last test has a UI part follow a locator's screen point through
 * UILocatorBinder.
 */
using ObnoZo.Graphics;
using ObnoZo.Graphics.Camera;
using ObnoZo.Graphics.Locator;
using ObnoZo.Tween;
using ObnoZo.UI;
using UnityEngine;
using Xunit;

namespace ObnoZo.Tests
{
    public sealed class CameraTests : SceneTest
    {
        /// <summary>
        /// Vector3's == already allows a tiny difference, so this needs no tolerance of its own;
        /// the message shows both vectors.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual) => Assert.True(expected == actual, $"{expected} != {actual}");

        /// <summary>
        /// Rects count as equal when the distance between their positions and the distance between
        /// their sizes add up to under 0.001.
        /// </summary>
        static void Near(Rect expected, Rect actual) =>
            Assert.True(Vector2.Distance(expected.position, actual.position) + Vector2.Distance(expected.size, actual.size) < 1e-3f, $"{actual}");

        /// <summary>The camera a scene holds: one object with the camera, its tweeners and its shake.</summary>
        static UnityEngine.Camera Camera()
        {
            var gameObject = Host.Build("MainCamera");
            var camera = gameObject.AddComponent<UnityEngine.Camera>();
            var main = gameObject.AddComponent<MainCamera>();
            Host.Set(main, "m_Camera", camera);
            Host.Set(main, "m_LocatorBinderObject", gameObject);
            Host.Set(main, "m_FovTweener", gameObject.AddComponent<FovTweener>());
            Host.Set(main, "m_PositionTweener", gameObject.AddComponent<PositionTweener>());
            Host.Set(main, "m_RotationTweener", gameObject.AddComponent<RotationTweener>());
            Host.Set(main, "m_ShakeController", gameObject.AddComponent<ShakeController>());
            Host.Set(gameObject.AddComponent<LocatorBinder>(), "m_SubLocatorTransforms", new Transform[0]);
            gameObject.SetActive(true);
            return camera;
        }

        static bool Done(Cysharp.Threading.Tasks.UniTask task) => task.GetAwaiter().IsCompleted;

        [Fact]
        public void MainCameraFitsSixteenByNineAndProjectsThroughTheViewport()
        {
            Screen.SetResolution(1920, 1200, false);
            var camera = Camera();
            var main = ServiceLocator.Resolve<ICamera>();
            Assert.Same(camera.GetComponent<MainCamera>(), main);
            Assert.Same(camera.GetComponent<LocatorBinder>(), main.LocatorBinder);
            Host.Step();
            // 1920x1200 is taller than 16:9: the 16:9 band is 1920 × 9 / 16 = 1080 high, 1080 /
            // 1200 = 0.9 of the screen, leaving 0.05 above and below.
            Near(new Rect(0, 0.05f, 1, 0.9f), camera.rect);
            // (0, 0, 10) lands on the centre of the full screen, 960 by 600, with its depth kept
            // as z.
            Near(new Vector3(960, 600, 10), main.WorldToScreenPoint(new Vector3(0, 0, 10)));

            Screen.SetResolution(2560, 1080, false);
            Host.Step();
            // 2560x1080 is wider: 1080 × 16 / 9 = 1920 wide, 0.75 of 2560, leaving 0.125 at each
            // side; the rect follows the change after one step.
            Near(new Rect(0.125f, 0, 0.75f, 1), camera.rect);
        }

        [Fact]
        public void MainCameraTransitionsShakesAndHoldsBothWhilePaused()
        {
            var camera = Camera();
            var main = ServiceLocator.Resolve<ICamera>();
            var target = Quaternion.Euler(0, 90, 0);
            var fov = main.ChangeFov(30f, 0.5f);
            var position = main.ChangePosition(new Vector3(1, 2, 3), 0.5f);
            var rotation = main.ChangeRotation(target, 0.5f, 0.25f);
            Host.Step(10);
            main.Pause();
            // Sixty paused steps do not finish what ten steps started: the field of view still
            // lies between 31 and 59, short of the target 30.
            Host.Step(60);
            Assert.False(Done(rotation));
            Assert.InRange(camera.fieldOfView, 31f, 59f);
            main.Resume();
            Host.Step(40);
            // After resuming, forty more steps finish all three tweens exactly on their targets.
            Assert.True(Done(fov) && Done(position) && Done(rotation));
            Assert.Equal(30f, camera.fieldOfView);
            Near(new Vector3(1, 2, 3), camera.transform.position);
            Assert.True(target == camera.transform.rotation);

            var heights = new float[7];
            main.StartShake(0.5f);
            for (var i = 0; i < heights.Length; i++)
            {
                Host.Step();
                heights[i] = camera.transform.position.y;
            }
            // The shake leaves the height unchanged for the first three steps and moves it only
            // from the fourth, staying within half a unit of the base height 2.
            Assert.Equal((heights[0], heights[0]), (heights[1], heights[2]));
            Assert.NotEqual(heights[2], heights[3]);
            Assert.InRange(heights[3], 1.5f, 2.5f);
            main.Pause();
            Host.Step(6);
            // While paused the shaken height holds at its last value.
            Assert.Equal(heights[6], camera.transform.position.y);
            main.StopShake();
            // StopShake puts the camera back on its unshaken position at once.
            Near(new Vector3(1, 2, 3), camera.transform.position);
        }

        [Fact]
        public void UILocatorBinderKeepsAPartOnTheLocatorsScreenPoint()
        {
            Camera();
            var target = new GameObject("Head").transform;
            target.position = new Vector3(0, 0, 10);
            var locator = LocatorFactory.Create(target);
            var part = Host.Build("Balloon", null, true).transform;
            var tip = Host.Build("Tip", part, true).transform;
            tip.localPosition = new Vector3(0, -40, 0);
            tip.gameObject.SetActive(true);
            var binder = part.gameObject.AddComponent<UILocatorBinder>();
            Host.Set(binder, "m_SubLocatorTransforms", new[] { tip });
            part.gameObject.SetActive(true);

            // The offset is added in screen space: the head projects to (960, 540, 10), and 5 up
            // gives y 545 for the part itself.
            binder.Bind(locator, new Vector3(0, 5, 0));
            Host.Step();
            Near(new Vector3(960, 545, 10), part.position);
            // Bound by the Tip sublocator, the part is moved so that the tip, not the part, lands
            // on the target's screen point each frame.
            binder.Bind("Tip", locator);
            target.position = new Vector3(0, 1, 10);
            Host.Step();
            var screen = ServiceLocator.Resolve<ICamera>().WorldToScreenPoint(target.position);
            Near(screen, tip.position);
            // After UnBind the target's move no longer reaches the tip.
            binder.UnBind();
            target.position = new Vector3(0, 0, 10);
            Host.Step();
            Near(screen, tip.position);

            // Match places the part on the locator's screen point at once, with no step and no
            // offset.
            binder.Match(locator);
            Near(new Vector3(960, 540, 10), part.position);
        }
    }
}
