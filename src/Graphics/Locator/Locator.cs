/*
 * Wraps a Transform as an ILocator that reports its world position and rotation and holds at most
 * one binder. Bind disposes any previous binding handle before it stores the new one. UnBind
 * disposes the stored handle and clears both fields. Locator itself is internal, so LocatorFactory
 * is how other assemblies create one.
 */
using System;
using UnityEngine;

namespace ObnoZo.Graphics.Locator
{
    /// <summary>
    /// ロケーターインターフェイス
    /// </summary>
    public interface ILocator
    {
        /// <summary>
        /// ロケーターのワールド座標
        /// </summary>
        Vector3 WorldPosition { get; }
        /// <summary>
        /// ロケーターのワールド回転
        /// </summary>
        Quaternion WorldRotation { get; }
        /// <summary>
        /// 紐づくロケーターバインダー
        /// </summary>
        ILocatorBinder Binder { get; }
        /// <summary>
        /// ロケーターバインダーをバインドします。
        /// </summary>
        /// <param name="binder">バインダー</param>
        /// <param name="bindDisposable">バインドの解除コールバック</param>
        IDisposable Bind( ILocatorBinder binder, IDisposable bindDisposable );
        /// <summary>
        /// ロケーターバインダーをアンバインドします。
        /// </summary>
        void UnBind();
    }

    sealed class Locator : ILocator
    {
        public Vector3 WorldPosition => m_Transform.position;
        public Quaternion WorldRotation => m_Transform.rotation;
        public ILocatorBinder Binder { get; private set; }

        public Locator( Transform transform )
        {
            m_Transform = transform;
        }

        public IDisposable Bind( ILocatorBinder binder, IDisposable bindingDisposable )
        {
            m_BindingDisposable?.Dispose();
            Binder = binder;
            m_BindingDisposable = bindingDisposable;

            // Disposing this returned handle clears both fields without disposing
            // bindingDisposable. It clears them even if a later Bind has already replaced this
            // binding.
            return UniRx.Disposable.Create( () =>
            {
                Binder = null;
                m_BindingDisposable = null;
            } );
        }

        public void UnBind()
        {
            // The second of two UnBind calls does nothing further, because the handle is already
            // null.
            m_BindingDisposable?.Dispose();
            m_BindingDisposable = null;
            Binder = null;
        }

        IDisposable m_BindingDisposable;
        readonly Transform m_Transform;
    }

    /// <summary>
    /// ロケーターを作成するファクトリーです。
    /// </summary>
    public static class LocatorFactory
    {
        public static ILocator Create( Transform transform ) => new Locator( transform );
    }
}
