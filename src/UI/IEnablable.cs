namespace ObnoZo.UI
{
    /// <summary>
    /// 有効状態を設定するためのインターフェイス
    /// </summary>
    public interface IEnablable
    {
        /// <summary>
        /// 引数がtrueならば有効状態にします、falseならば無効状態にします。
        /// </summary>
        /// <param name="isEnabled">true:有効, false:無効</param>
        void SetEnabled( bool isEnabled );
    }
}
