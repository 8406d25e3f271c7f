namespace ObnoZo.Tween
{
    public static class TweenUtil
    {
        /// <summary>
        /// Eases a ratio from 0 to 1: 0 gives 0 and 1 gives 1 for every type.
        /// </summary>
        public static float Interpolate(float t, InterpolateType type)
        {
            switch (type)
            {
                case InterpolateType.Accel:
                    return t * t;
                case InterpolateType.Decel:
                    return t * (2f - t);
                case InterpolateType.AccelDecel:
                    return t * t * (3f - 2f * t);
                default:
                    return t;
            }
        }
    }
}
