using UnityEngine;

namespace ObnoZo.UI.Menu
{
    /// <summary>
    /// Cursor moves skip nodes that cannot be decided, and the anchor positions decide the next
    /// one.
    /// </summary>
    public interface IMenuItemNode
    {
        /// <summary>
        /// フォーカスされているノードを決定できるかどうか
        /// 決定処理を行うメニュー項目のビューモデルが持つ場合は 「true」を返す、
        /// それ以外の文字列などが入っているだけのノードでは、 「false」を返す。
        /// </summary>
        bool IsDecidable { get; }
        /// <summary>
        /// カーソルが移動する基準のポジション(位置)
        /// </summary>
        Vector2 CursorMoveAnchor { get; }
    }
}
