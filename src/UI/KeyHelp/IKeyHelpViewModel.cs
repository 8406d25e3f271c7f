using System.Collections.Generic;
using ObnoZo.Input;

namespace ObnoZo.UI.KeyHelp
{
    /// <summary>
    /// キーヘルプに登録されるビュー・インターフェイス
    /// </summary>
    public interface IKeyHelpViewModel
    {
        /// <summary>
        /// キーコードが複数表示されるケースがあるから
        /// </summary>
        IReadOnlyList<IKeyBindViewModel> KeyBindViewModels { get; }
        /// <summary>
        /// キーコードの区切り文字
        /// </summary>
        string TextMid { get; }
        /// <summary>
        /// キーヘルプを無効にするかどうか
        /// </summary>
        bool IsDisabled { get; }
    }
}
