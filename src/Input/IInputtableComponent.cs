/*
 * Controllable inputtable whose input handling is supplied through a ProcessInputDelegate
 * callback.
 */
namespace ObnoZo.Input
{
    public interface IInputtableComponent : IControllableInputtable
    {
        /// <summary>
        /// 入力処理をコールバック
        /// </summary>
        ProcessInputDelegate ProcessInput { set; }
    }
}
