namespace ObnoZo.Graphics
{
    public interface ITextView
    {
        /// <summary>
        /// Shows the given text.
        /// </summary>
        void SetText( string text );
    }
}
