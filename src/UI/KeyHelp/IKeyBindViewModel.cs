namespace ObnoZo.UI.KeyHelp
{
    /// <summary>
    /// Special key helps use KeyTypeIndex for a different key set than usual.
    /// </summary>
    public interface IKeyBindViewModel
    {
        /// <summary>
        /// 特殊キーヘルプかどうか
        /// </summary>
        bool IsSpecialKeyHelp { get; }
        /// <summary>
        /// キータイプのインデックス
        /// </summary>
        int KeyTypeIndex { get; }
    }
}
