using ObnoZo.Sts;

namespace ObnoZo.UI.Menu
{
    /// <summary>
    /// A cursor receives the focused item's args and enters and exits with its menu.
    /// </summary>
    public interface IMenuCursor : ISink, IUIElement
    {
    }
}
