using UnityEngine;

namespace ObnoZo.Input
{
    /// <summary>
    /// Key types are plain ints so each game can define its own enums, such as CommonKeyType.
    /// </summary>
    public interface IDeviceInput
    {
        /// <summary>
        /// 入力デバイスタイプ
        /// </summary>
        DeviceInputType InputType { get; }
        /// <summary>
        /// キーがトリガーされたか
        /// </summary>
        /// <param name="keyType"></param>
        /// <returns></returns>
        bool IsKeyTriggered( int keyType );
        /// <summary>
        /// キーが押されているか
        /// </summary>
        /// <param name="keyType"></param>
        /// <returns></returns>
        bool IsKeyPressing( int keyType );
        /// <summary>
        /// 右スティックベクター
        /// </summary>
        /// <returns></returns>
        Vector2 GetRightStickVector();
        /// <summary>
        /// 左スティックベクター
        /// </summary>
        /// <returns></returns>
        Vector2 GetLeftStickVector();
        /// <summary>
        /// マウスホイール値
        /// </summary>
        /// <returns></returns>
        float GetMouseWheel();
    }
}
