/*
 * A heading that receives the scroll window rectangle in global coordinates.
 */
using UnityEngine;

namespace ObnoZo.UI
{
    /// <summary>
    /// スクロールビューのヘッディングインターフェイス
    /// </summary>
    public interface IScrollViewHeading
    {
        void SetGlobalScrollWindow( Rect globalScrollWindow );
    }
}
