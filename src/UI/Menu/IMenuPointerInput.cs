/*
 * Menu pointer events that report focused and clicked items by their index.
 */
using System;

namespace ObnoZo.UI.Menu
{
    public interface IMenuPointerInput
    {
        IObservable<int> ItemFocused { get; }
        IObservable<int> ItemClicked { get; }
    }
}
