/*
 * Scrolls its RectTransform, through the required PositionTweener, so that a given world position
 * ends up inside the scroll window. The window is the rect as it sat at its Awake position, in
 * world space. The current shift from that starting local position is subtracted back out, so the
 * window stays fixed while the content moves. ScrollViewHeadingFacilitator reads the same window
 * every frame to place its headings.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using ObnoZo.Tween;

namespace ObnoZo.UI
{
    [RequireComponent(typeof(PositionTweener))]
    internal sealed class ScrollView : MonoBehaviourEx, IScrollView
    {
        private PositionTweener m_PositionTweener;

        private Vector3 m_OriginalLocalPosition;
        private RectTransform _rectTransform;

        internal Rect GetGlobalScrollWindow()
        {
            // Subtracting the shift from the Awake-time local position maps the rect corner back
            // to where it was before any scrolling, so the window does not travel with the
            // content. TransformVector scales sizeDelta into world units.
            return new Rect(
                _rectTransform.TransformPoint((Vector3)_rectTransform.rect.position - (_rectTransform.localPosition - m_OriginalLocalPosition)),
                _rectTransform.TransformVector(_rectTransform.sizeDelta)
                );
        }

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            m_OriginalLocalPosition = _rectTransform.localPosition;

            m_PositionTweener = GetComponent<PositionTweener>();
        }

        public void ScrollTo(Vector3 globalPosition)
        {
            // This is the same window computation as in GetGlobalScrollWindow.
            var globalScrollWindow
                = new Rect(
                    _rectTransform.TransformPoint((Vector3)_rectTransform.rect.position - (_rectTransform.localPosition - m_OriginalLocalPosition)),
                    _rectTransform.TransformVector(_rectTransform.sizeDelta)
                );

            bool shouldMove = false;
            Vector3 diff = Vector3.zero;

            // If the target is below the window, diff is positive and the content moves up by the
            // gap. Example: with a window y of 100 and a height of 200, a target y of 80 gives a
            // diff.y of 20. A target y of 350 is past 300 and gives a diff.y of -50.
            if (globalPosition.y < globalScrollWindow.y)
            {
                diff.y = globalScrollWindow.y - globalPosition.y;

                shouldMove = true;
            }


            else if (globalPosition.y > globalScrollWindow.y + globalScrollWindow.height)
            {
                diff.y = -(globalPosition.y - (globalScrollWindow.y + globalScrollWindow.height));

                shouldMove = true;
            }


            // The x axis follows the same rule on its own, so a position that is off on both axes
            // moves on both.
            if (globalPosition.x < globalScrollWindow.x)
            {
                diff.x = (globalScrollWindow.x - globalPosition.x);

                shouldMove = true;
            }


            else if (globalPosition.x > globalScrollWindow.x + globalScrollWindow.width)
            {
                diff.x = -(globalPosition.x - (globalScrollWindow.x + globalScrollWindow.width));

                shouldMove = true;
            }

            if (shouldMove)
            {
                // The world-space diff is turned into local units and added to the current local
                // position, then tweened over the Normal animation duration. When the position is
                // already inside the window, nothing moves.
                m_PositionTweener.StartTransition(_rectTransform.localPosition + _rectTransform.InverseTransformVector(diff), false,
                    CommonConst.GetAnimationDuration(AnimationDurationType.Normal), 0f, false);
            }
        }
    }
}
