namespace ObnoZo.UI.Menu
{
    /// <summary>
    /// A menu view that also reports pointer focus and clicks on its items by index, so the same
    /// view can be handed to a presenter as its pointer input.
    /// </summary>
    public interface IControllableMenuView : IMenuView, IMenuPointerInput
    {
    }
}
