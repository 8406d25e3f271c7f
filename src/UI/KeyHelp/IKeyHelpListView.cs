using System.Collections.Generic;

namespace ObnoZo.UI.KeyHelp
{
    /// <summary>
    /// キーヘルプリストビュー・インターフェイス
    /// </summary>
    public interface IKeyHelpListView
    {
        /// <summary>
        /// キーヘルプリストを表示する
        /// </summary>
        /// <param name="viewModels"></param>
        void ShowKeyHelpList( IReadOnlyList<IKeyHelpViewModel> viewModels );

        /// <summary>
        /// ビューを非表示にする
        /// </summary>
        void Hide();
    }
}
