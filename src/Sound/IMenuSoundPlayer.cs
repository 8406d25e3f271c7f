namespace ObnoZo.Sound
{
    /// <summary>
    /// メニューサウンドプレイヤー・インターフェイス
    /// </summary>
    public interface IMenuSoundPlayer
    {
        /// <summary>
        /// メニューの開始SEを再生
        /// </summary>
        void PlayEnterSe();
        /// <summary>
        /// カーソルSEを再生
        /// </summary>
        void PlayCursorSe();
        /// <summary>
        /// 決定SEを再生
        /// </summary>
        void PlayDecideSe();
        /// <summary>
        /// 決定拒否SEを再生
        /// </summary>
        void PlayDeniedSe();
        /// <summary>
        /// キャンセルSEを再生
        /// </summary>
        void PlayCancelSe();
    }
}
