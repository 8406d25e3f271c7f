namespace ObnoZo.Graphics
{
    public interface IIntegerView
    {
        /// <summary>
        /// Shows a whole number value.
        /// </summary>
        void SetValue( int value );
    }
}
