namespace ObnoZo.Tween
{
    /// <summary>
    /// Easing curve used by tweens.
    /// </summary>
    public enum InterpolateType
    {
        /// <summary>
        /// 緩やかに始まり緩やかに終わる
        /// </summary>
        AccelDecel,
        /// <summary>
        /// すぐに始まり緩やかに終わる
        /// </summary>
        Decel,
        /// <summary>
        /// 緩やかに始まり、すぐに終わる
        /// </summary>
        Accel,
        /// <summary>
        /// 一定間隔で移動する
        /// </summary>
        Linear,
    }
}
