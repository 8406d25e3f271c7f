namespace ObnoZo
{
    public static class CommonConst
    {
        /// <summary>
        /// Seconds of a UI animation, counted in frames at 60 per second.
        /// </summary>
        public static float GetAnimationDuration(AnimationDurationType type)
        {
            switch (type)
            {
                case AnimationDurationType.Short:
                    return 10f / 60f;
                case AnimationDurationType.Long:
                    return 30f / 60f;
                default:
                    return 16f / 60f;
            }
        }
    }
}
