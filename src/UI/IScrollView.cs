using UnityEngine;

namespace ObnoZo.UI
{
    /// <summary>
    /// スクロールビューのインターフェイス
    /// 指定位置のスクロールおよび
    /// 見えている画面の取得機能
    /// </summary>
    public interface IScrollView
    {
        /// <summary>
        /// 指定位置にスクロール
        /// </summary>
        /// <param name="globalPosition">指定位置</param>
        void ScrollTo( Vector3 globalPosition );
    }
}
