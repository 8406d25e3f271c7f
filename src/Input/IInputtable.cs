namespace ObnoZo.Input
{
    /// <summary>
    /// Returning true stops the input from reaching lower objects.
    /// </summary>
    public interface IInputtable
    {
        /// <summary>
        /// UIレベル
        /// </summary>
        int UiLevel { get; }
        /// <summary>
        /// UI入力をブロッキングするレベル
        /// </summary>
        int UiBlockingLevel { get; }
        /// <summary>
        /// 入力処理
        /// </summary>
        /// <param name="input">入力情報</param>
        /// <param name="deltaSeconds">時間間隔</param>
        /// <param name="mouseDeltaSeconds">マウスの時間間隔</param>
        /// <returns>true:入力を吸収する,false:入力を伝播させる</returns>
        bool Input( IDeviceInput input, double deltaSeconds, double mouseDeltaSeconds );
    }
}
