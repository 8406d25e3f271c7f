using UnityEngine;

namespace ObnoZo.Graphics.Locator
{
    public interface ILocatorBinderCollection
    {
        /// <summary>
        /// False when no binder has that id; the output is then not usable.
        /// </summary>
        bool TryGetLocatorBinder( string id, out ILocatorBinder locatorBinder );
    }

    /// <summary>
    /// ロケーター・バインダー・インターフェイス。
    /// </summary>
    public interface ILocatorBinder
    {
        /// <summary>
        /// バインド中の子ロケーターの名前。
        /// </summary>
        string BindingSubLocatorName { get; }
        /// <summary>
        /// 指定したロケーターと位置・回転を同期させて、アンマッチの属性にバインドします。
        /// </summary>
        /// <param name="target">対象ロケーター</param>
        /// <param name="positionOffset">指定したロケーターと位置同期させる際の補正</param>
        /// <param name="rotationOffset">指定したロケーターと回転同期させる際の補正</param>
        void Bind( ILocator target, Vector3? positionOffset = null, Quaternion? rotationOffset = null );
        /// <summary>
        /// 子ロケーターを利用して、指定したロケーターと位置・回転を同期させて、アンマッチの属性にバインドします。
        /// </summary>
        /// <param name="binderSubLocatorName">バインドする子ロケーターの名前</param>
        /// <param name="target">対象ロケーター</param>
        /// <param name="positionOffset">指定したロケーターと位置同期させる際の補正</param>
        /// <param name="rotationOffset">指定したロケーターと回転同期させる際の補正</param>
        void Bind( string binderSubLocatorName, ILocator target, Vector3? positionOffset = null, Quaternion? rotationOffset = null );
        /// <summary>
        /// 内容変更で設定したロケーターと位置・回転を切り離します。
        /// </summary>
        void UnBind();
        /// <summary>
        /// 指定したロケーターと位置、回転を同期させます。
        /// </summary>
        /// <param name="target">対象ロケーター</param>
        /// <param name="positionOffset">指定したロケーターと位置同期させる際の補正</param>
        /// <param name="rotationOffset">指定したロケーターと回転同期させる際の補正</param>
        void Match( ILocator target, Vector3? positionOffset = null, Quaternion? rotationOffset = null );
        /// <summary>
        /// 子ロケーターを利用して、指定したロケーターと位置、回転を同期させます。
        /// </summary>
        /// <param name="binderSubLocatorName">バインドする子ロケーターの名前</param>
        /// <param name="target">対象ロケーター</param>
        /// <param name="positionOffset">指定したロケーターと位置同期させる際の補正</param>
        /// <param name="rotationOffset">指定したロケーターと回転同期させる際の補正</param>
        void Match( string binderSubLocatorName, ILocator target, Vector3? positionOffset = null, Quaternion? rotationOffset = null );
    }
}
