namespace ObnoZo.Graphics.PostProcess
{
    /// <summary>
    /// ポストプロセスコントローラーインターフェイス
    /// </summary>
    public interface IPostProcessController
    {
        /// <summary>
        /// ブルーム強度反映させたいときに設定してください。
        /// </summary>
        float BloomIntensity { get; set; }
        /// <summary>
        /// ビネット強度反映させたいときに設定してください。
        /// </summary>
        float VignetteIntensity { get; set; }
    }
}
