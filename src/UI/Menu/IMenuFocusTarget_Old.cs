using Cysharp.Threading.Tasks;
using UnityEngine;
using ObnoZo.Sts;

namespace ObnoZo.UI.Menu
{
    /// <summary>
    /// Older form of IMenuItemNode that also exposes view model args and focus.
    /// </summary>
    public interface IMenuFocusTarget_Old : IViewModel, IFocusable
    {
        /// <summary>
        /// フォーカスされているノードを決定できるかどうか
        /// メニュー項目のビューモデルでは trueを返す、
        /// それ以外の文字列などが入っているだけのノードでは、
        /// falseを返す。
        /// </summary>
        bool IsDecidable { get; }

        /// <summary>
        /// カーソルが移動する基準のポジション(位置)
        /// 前移動では、自身の一つ下にある要素に対して、基準位置を比較して次要素を計算する。
        /// 後ろ移動では、自身の一つ上にある要素からの、自身の一ん基準位置で、前要素を計算する。
        /// </summary>
        Vector2 CursorMoveAnchor { get; }
    }
}
