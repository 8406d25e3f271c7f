namespace ObnoZo
{
    /// <summary>
    /// UIアニメーションの種類
    /// </summary>
    public enum AnimationDurationType
    {
        /// <summary>
        /// Chooses how long a UI animation lasts.
        /// </summary>
        Normal,  //通常
        Short,   //短い
        Long,    //長い
    }
}
