/*
 * Declares a menu view that exposes its focus position and its decide and cancel events as UniRx
 * streams.
 */
using System;
using UniRx;

namespace ObnoZo.UI.Menu
{
    public interface IMenuView_Old : IUIElement, IEnablable
    {
        void Focus(int index);
        Func<Input.IDeviceInput, bool> ProcessOtherKeyInput { set; }
        IReadOnlyReactiveProperty<int> FocusingIndex { get; }
        IObservable<int> Decided { get; }
        IObservable<Unit> Cancelled { get; }
    }
}
