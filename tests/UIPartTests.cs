/*
 * Checks UI parts that position rectangles. A scroll view brings a target into view while headings
 * stay pinned, and a gauge places its meter by a value's fraction. Move and scale elements enter
 * and exit under a cascade, and a dialog sink fills text and sizes the dialog to it. Parts are
 * built inactive, their fields are written by reflection, and then they are activated; the integer
 * Host steps here count frames.
 */
using System.Collections.Generic;
using ObnoZo.Sts;
using ObnoZo.UI;
using ObnoZo.UI.Dialog;
using TMPro;
using UnityEngine;
using Xunit;

namespace ObnoZo.Tests
{
    public sealed class UIPartTests : SceneTest
    {
        /// <summary>
        /// Builds an active RectTransform child of the given size.
        /// </summary>
        static RectTransform Rect(Transform parent, float width, float height)
        {
            var gameObject = Host.Build("rect", parent, true);
            ((RectTransform)gameObject.transform).sizeDelta = new Vector2(width, height);
            gameObject.SetActive(true);
            return (RectTransform)gameObject.transform;
        }

        /// <summary>Fills a component added to an object built inactive, then activates the object.</summary>
        static T Fill<T>(T component, params (string Field, object Value)[] fields) where T : Component
        {
            foreach (var (field, value) in fields)
            {
                Host.Set(component, field, value);
            }
            component.gameObject.SetActive(true);
            return component;
        }

        static void Near(float expected, float actual) => Assert.Equal(expected, actual, 3);

        [Fact]
        public void ScrollViewScrollsAnOutsideTargetInAndHeadingsStayPinned()
        {
            var view = Make<ScrollViewHeadingFacilitator>(null, null, true);
            var heading = Rect(view.transform, 100, 60);
            var label = Rect(heading, 100, 10);
            // Host.Set returns the component it wrote, so the heading is registered with its label
            // already assigned.
            view.AddHeading(Host.Set(heading.gameObject.AddComponent<ScrollViewHeading>(), "m_HeadingParent", label));
            Host.Step();
            Near(25, label.position.y);

            // The target is 90 below the origin. Once the scroll settles the content has moved up
            // 40, yet the label sits at 45 rather than 65, so it stays pinned instead of following
            // the content.
            view.GetComponent<ScrollView>().ScrollTo(new Vector3(0, -90, 0));
            Host.Step(16);
            Near(40, view.transform.position.y);
            Near(45, label.position.y);

            // This target leaves the content where it was: x stays 0 and y stays 40.
            view.GetComponent<ScrollView>().ScrollTo(new Vector3(30, 0, 0));
            Host.Step(16);
            Near(40, view.transform.position.y);
            Near(0, view.transform.position.x);
        }

        [Fact]
        public void GaugeMovesItsMeterAtOnceOrOverTenFrames()
        {
            var gameObject = Host.Build("gauge", null, true);
            var meter = Rect(gameObject.transform, 10, 10);
            meter.anchoredPosition = new Vector2(30, 5);
            // Activating places the meter at the empty end, -100, before any value is set.
            var gauge = Fill(gameObject.AddComponent<UIGauge>(), ("m_MeterEmptyX", -100f), ("m_MeterFullX", 100f), ("m_MeterTransform", meter));
            Near(-100, meter.anchoredPosition.x);

            // Without animation, 3 of 4 puts the meter three quarters along -100 to 100: -100 +
            // 200 × 0.75 = 50.
            gauge.SetValue(3, 4, false);
            Near(50, meter.anchoredPosition.x);
            // Animated, 1 of 4 targets -50. The meter moves linearly over ten frames, so it is at
            // 0 after five, and its y is kept.
            gauge.SetValue(1, 4, true);
            Host.Step(5);
            Near(0, meter.anchoredPosition.x);
            Host.Step(5);
            Near(-50, meter.anchoredPosition.x);
            Near(5, meter.anchoredPosition.y);
        }

        [Fact]
        public void MoveAndScaleElementsComeInAndGoOutOverTheirDurationsTogetherUnderACascade()
        {
            var group = Make<CascadeEnterable>();
            var gameObject = Host.Build("move", group.transform);
            gameObject.transform.position = new Vector3(10, 20, 0);
            // The element enters from its position plus the exiting offset, 20 - 200 = -180, and
            // its short duration is ten frames here.
            var move = Fill(gameObject.AddComponent<UIMoveElement>(), ("m_DurationType", AnimationDurationType.Short), ("m_ExitingOffset", new Vector2(0, -200)));
            // The scale element sits under an extra inactive child of the group, which is
            // activated on the next line.
            var scale = Make<UIScaleElement>(null, Host.Build("nested", group.transform).transform, false, ("m_DurationType", AnimationDurationType.Long));
            scale.transform.parent.gameObject.SetActive(true);

            // Entering starts both elements at once. The move element goes linearly from -180 to
            // 20, reaching -80 at five frames, while the scale element grows from 0.
            var entering = group.Enter(default);
            Near(-180, move.transform.position.y);
            Near(0, scale.transform.localScale.x);
            Host.Step(5);
            Near(-80, move.transform.position.y);
            Host.Step(5);
            Near(20, move.transform.position.y);
            Near(10, move.transform.position.x);
            Assert.False(entering.GetAwaiter().IsCompleted);
            // The cascade task waits for the longer scale element and finishes within the next
            // twenty frames.
            Host.Step(20);
            Assert.True(entering.GetAwaiter().IsCompleted);
            Assert.True(scale.transform.localScale == Vector3.one);

            // Exiting returns each element to its start: the move element to -180 and the scale to
            // zero.
            var leaving = group.Exit(default);
            Host.Step(30);
            Assert.True(leaving.GetAwaiter().IsCompleted);
            Near(-180, move.transform.position.y);
            Assert.True(scale.transform.localScale == Vector3.zero);
        }

        [Fact]
        public void DialogSinkFillsTheTextThenSizesTheDialogToIt()
        {
            var dialog = Host.Build("dialog", null, true);
            var textObject = Host.Build("text", dialog.transform, true);
            var text = textObject.AddComponent<TextMeshProUGUI>();
            Fill(textObject.AddComponent<TextSink>(), ("m_Id", "message"));
            var fitter = dialog.AddComponent<DialogSizeFitter>();
            // The sink is given the fitter before the fitter's fields are filled and the object
            // activated.
            var sink = Host.Set(dialog.AddComponent<DialogSink>(), "m_DialogSizeFitter", fitter);
            Fill(fitter, ("m_Text", text), ("m_UpperBlank", 10f), ("m_LowerBlank", 10f), ("m_SideBlank", 20f), ("m_MinSize", new Vector2(200, 50)));

            // The arguments are keyed by the TextSink's id, so the child text receives "Hello".
            sink.ReceiveArgs(new Dictionary<string, object> { ["message"] = "Hello" });
            Assert.Equal("Hello", text.text);
            var size = fitter.GetComponent<RectTransform>().sizeDelta;
            // A short single line leaves the width at the minimum of 200. The height is one line
            // plus the 10 upper and 10 lower blanks.
            Near(200, size.x);
            Near(36 * 1.2f + 20, size.y);

            sink.ReceiveArgs(new Dictionary<string, object> { ["message"] = "Hello, dear world\nagain" });
            size = fitter.GetComponent<RectTransform>().sizeDelta;
            // The widest line, "Hello, dear world", has 17 characters, and the 40 is the two 20
            // side blanks. The height counts two lines.
            Near(17 * 18 + 40, size.x);
            Near(2 * 36 * 1.2f + 20, size.y);
        }
    }
}
