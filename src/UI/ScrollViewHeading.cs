/*
 * Places m_HeadingParent vertically against a scroll window given in world space, keeping it
 * between the heading's own extent and the window edge at y + height. ScrollViewHeadingFacilitator
 * supplies the window in each LateUpdate. This method picks a world y for the panel's top, and
 * SetHeadingParentTop turns that y into a local position.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace ObnoZo.UI
{
    internal sealed class ScrollViewHeading : MonoBehaviourEx, IScrollViewHeading
    {
        [SerializeField]
        private RectTransform m_HeadingParent;

        private RectTransform _transform;
        
        public void SetGlobalScrollWindow(Rect globalScrollWindow)
        {
            // The RectTransform is fetched on the first call and kept for later calls.
            if (_transform == null)
            {
                _transform = GetComponent<RectTransform>();
            }

            // rect.position is the rect's minimum corner. headingLower adds the world-scaled size,
            // so the two y values span the heading's rect in world space.
            var headingUpper = _transform.TransformPoint(_transform.rect.position);
            var headingLower = headingUpper + _transform.TransformVector(_transform.rect.size);

            // The panel height in world units, used to test whether the panel fits between
            // headingUpper.y and the window edge.
            var parentSize = _transform.TransformVector(m_HeadingParent.sizeDelta);

            var windowLower = globalScrollWindow.y + globalScrollWindow.height;

            // Example with a headingUpper.y of 0 and a headingLower.y of 40: an edge of 50 gives a
            // top of 40. An edge of 30 with a panel height of 20 gives a top of 30. An edge of 30
            // with a panel height of 100 gives a top of 100.
            if (headingLower.y <= windowLower)
            {
                //ヘッディングがスクロールウインドウから完全に離れていること
                //y : 下から上　に値が増えるとして、heaingY2 <= ウインドウ下枠
                SetHeadingParentTop(headingLower.y);
            }
            else if (headingUpper.y + parentSize.y <= windowLower)
            {
                //ウインドウにheadingの中央が入るように見えているとき、
                //子Gオブジェクトの上面の位置をウインドウ下枠に合わせる
                //y座標に値は、下から上　に増えるとして、
                //headingY + parentY <= ウインドウ下枠
                SetHeadingParentTop(windowLower);
            }
            else
            {
                //その他の場合はparentSizeの最下部とheadingの最下部を同じにする。
                //y座標に値は、下から上　に増えるとして、
                //headingY + parentY > ウインドウ下枠
                SetHeadingParentTop(headingUpper.y + parentSize.y);
            }
        }


        private void SetHeadingParentTop(float globalY)
        {
            // Only y is used. The x and z of the converted point are ignored.
            var local = _transform.InverseTransformPoint(0, globalY, 0);

            var parentLocal = m_HeadingParent.localPosition;
            // rect.y + rect.height is the panel's top relative to its pivot, so subtracting it
            // puts that top at the target y.
            parentLocal.y = local.y - (m_HeadingParent.rect.y + m_HeadingParent.rect.height);
            m_HeadingParent.localPosition = parentLocal;
        }
    }
}
