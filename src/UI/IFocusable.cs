namespace ObnoZo.UI
{
    /// <summary>
    /// 注視状態を設定するためのインターフェイス
    /// </summary>
    public interface IFocusable
    {
        /// <summary>
        /// 引数がtrueならば注視状態にします、falseならば通視状態にします。
        /// </summary>
        /// <param name="isFocusing">true:注視状態, false:通常状態</param>
        void SetFocusing( bool isFocusing );
    }
}
