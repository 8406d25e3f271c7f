using System;
using UniRx;

namespace ObnoZo.Input
{
    /// <summary>
    /// キーバインドインターフェイス
    /// </summary>
    public interface IKeyBind
    {
        /// <summary>
        /// The device kind these bindings apply to.
        /// </summary>
        DeviceInputType InputType { get; }
        /// <summary>
        /// 指定したキータイプでバインドされたキーコードの取得
        /// </summary>
        /// <param name="keyType"></param>
        /// <returns>Keyboard Start ~ End / Gamepad Start ~ End</returns>
        KeyBindCode GetKeyBind( int keyType );

        /// <summary>
        /// Fires after any binding changes, so cached key labels can be refreshed.
        /// </summary>
        IObservable<Unit> KeyBindChanged { get; }
    }
}
