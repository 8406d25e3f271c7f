namespace ObnoZo.Sound
{
    /// <summary>
    /// サウンドプレイヤーインターフェイス
    /// </summary>
    public interface ISoundPlayer
    {
        /// <summary>
        /// The old BGM fades out over the given seconds before the change.
        /// </summary>
        void PlayBgm( string address, float changeFadeOutDuration );
        void StopBgm( float fadeDuration );
        /// <summary>
        /// Looping effects keep playing until StopSe is called with the same id.
        /// </summary>
        void PlaySe( string seId,float fadeDuration = 0f, bool isLoop = false );

        void StopSe( string seId,float fadeDuration = 0f );

        /// <summary>
        /// 2024/01/12時点でボイスを演出に使用する（会話だけに使用しない）可能性があるため、
        /// 再生中、停止中の違いなどの制約を<see cref="ISoundPlayer"/>から排除しております。
        /// ですが、この制約排除は推奨はされておらず、利用の際はご注意ください。
        /// </summary>
        /// <param name="voiceId"></param>
        void PlayVoice( string voiceId );

        /// <summary>
        /// 2024/01/12時点でボイスを演出に使用する（会話だけに使用しない）可能性があるため、
        /// 再生中、停止中の違いなどの制約を<see cref="ISoundPlayer"/>から排除しております。
        /// ですが、この制約排除は推奨はされておらず、利用の際はご注意ください。
        /// 現在再生中のボイスをポーズします。
        /// </summary>
        void PauseVoice();

        /// <summary>
        /// 2024/01/12時点でボイスを演出に使用する（会話だけに使用しない）可能性があるため、
        /// 再生中、停止中の違いなどの制約を<see cref="ISoundPlayer"/>から排除しております。
        /// ですが、この制約排除は推奨はされておらず、利用の際はご注意ください。
        /// 現在再生中のボイスを再開します。
        /// </summary>
        void ResumeVoice();
    }
}
