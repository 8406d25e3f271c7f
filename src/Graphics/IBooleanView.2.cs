namespace ObnoZo.Graphics
{
    public interface IBooleanView
    {
        /// <summary>
        /// Shows a true or false state.
        /// </summary>
        void SetValue( bool value );
    }
}
