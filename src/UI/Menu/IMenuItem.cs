using ObnoZo.Sts;

namespace ObnoZo.UI.Menu
{
    /// <summary>
    /// An item of a menu view: its node drives cursor moves, it shows focus, and its args are
    /// handed to the cursors when it gains focus.
    /// </summary>
    public interface IMenuItem : IMenuItemNode, IFocusable, IViewModel
    {
    }
}
