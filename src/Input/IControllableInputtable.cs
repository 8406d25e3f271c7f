/*
 * An inputtable that can be disposed and switched on or off.
 */
namespace ObnoZo.Input
{
    public interface IControllableInputtable : IInputtable, System.IDisposable
    {
        bool IsInputEnabled { get; set; }
    }
}
