using System.Threading;
using ObnoZo.Graphics.Locator;
using ObnoZo.Time;
using UnityEngine;
using Cysharp.Threading.Tasks;

namespace ObnoZo.Graphics.Camera
{
    /// <summary>
    /// Pausing the camera also pauses its transitions and shake.
    /// </summary>
    public interface ICamera : IPausable
    {
        /// <summary>
        /// ワールド座標をスクリーン座標に変換します。
        /// </summary>
        Vector3 WorldToScreenPoint( Vector3 worldPosition );
        /// <summary>
        /// Binder that moves the camera along with a locator.
        /// </summary>
        ILocatorBinder LocatorBinder { get; }
        /// <summary>
        /// カメラの視野角を遷移させます
        /// </summary>
        /// <param name="nextFov">視野角の行き先</param>
        /// <param name="animationDuration">遷移時間</param>
        /// <param name="animationDelay">遷移ディレイ</param>
        /// <param name="cancellationToken"></param>
        UniTask ChangeFov( float nextFov, float animationDuration = 0f, float animationDelay = 0f, CancellationToken cancellationToken = default );
        /// <summary>
        /// カメラの位置を遷移させます。
        /// </summary>
        /// <param name="nextPosition">位置の行き先</param>
        /// <param name="animationDuration">遷移時間</param>
        /// <param name="animationDelay">遷移ディレイ</param>
        /// <param name="cancellationToken"></param>
        UniTask ChangePosition( Vector3 nextPosition, float animationDuration = 0f, float animationDelay = 0f, CancellationToken cancellationToken = default );
        /// <summary>
        /// カメラの回転を遷移させます。
        /// </summary>
        /// <param name="nextRotation">回転の行き先</param>
        /// <param name="animationDuration">遷移時間</param>
        /// <param name="animationDelay">遷移ディレイ</param>
        /// <param name="cancellationToken"></param>
        UniTask ChangeRotation( Quaternion nextRotation, float animationDuration = 0f, float animationDelay = 0f, CancellationToken cancellationToken = default );
        /// <summary>
        /// Amplitude sets how strong the shake is; it runs until StopShake.
        /// </summary>
        void StartShake( float amplitude );
        void StopShake();
    }
}
