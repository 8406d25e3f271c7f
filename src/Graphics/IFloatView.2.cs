namespace ObnoZo.Graphics
{
    public interface IFloatView
    {
        /// <summary>
        /// Shows a number value.
        /// </summary>
        void SetValue( float value );
    }
}
