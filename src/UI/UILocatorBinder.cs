/*
 * Aligns a UI object with the screen position of an ILocator, either once through Match or every
 * frame through Bind. The point aligned is either the object's own transform or a named
 * sub-locator transform. The object moves so that this point lands on the locator's projected
 * position plus an offset. Bind registers with the target and keeps a disposable whose callback
 * clears the binding fields. LateUpdate repeats the alignment while a target and a binder
 * transform are both set.
 */
using UnityEngine;

using ObnoZo.Graphics.Locator;
using System.Collections.Generic;
using System;
using UniRx;

namespace ObnoZo.UI
{
    public sealed class UILocatorBinder : MonoBehaviourEx, ILocatorBinder
    {
        [SerializeField]
        private Transform[] m_SubLocatorTransforms;

        // カメラはBind時にキャッシュを行います。
        private ObnoZo.Graphics.Camera.ICamera m_Camera;
        private Dictionary<string, Transform> m_SubLocators = new Dictionary<string, Transform>();

        public string BindingSubLocatorName
        {
            get; private set;
        }


        private ILocator m_BindTarget;
        private Vector3 m_PositionOffset = Vector3.zero;
        private IDisposable m_BindingDisposable;

        // 位置合わせに使うロケータのTransform。
        private Transform m_BinderTransform;
        // 自身のTransformをキャッシュ。
        private Transform _transform;


        private void Awake()
        {
            _transform = transform;

            foreach (var binderSubLocator in m_SubLocatorTransforms)
            {
                // Sub-locators are keyed by GameObject name, so two transforms sharing a name make
                // Dictionary.Add throw.
                m_SubLocators.Add(binderSubLocator.gameObject.name, binderSubLocator);
            }
        }


        private void LateUpdate()
        {
            // Running after Update keeps the UI on the locator's latest position. Tracking stops
            // once UnBind or the binding's dispose callback clears these fields.
            if (m_BinderTransform != null && m_BindTarget != null)
            {
                MatchImpl(m_Camera, m_BindTarget, m_BinderTransform, m_PositionOffset);
            }
        }


        private void OnDestroy()
        {
            // Destroying the component ends any binding held with the target.
            m_BindingDisposable?.Dispose();
        }


        /// <summary>
        /// 位置合わせ処理の内容を表す処理です。
        /// ロケータと自身の位置の差分を使って位置調整を行います。
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="target"></param>
        /// <param name="myLocator"></param>
        /// <param name="positionOffset"></param>
        private void MatchImpl(
            ObnoZo.Graphics.Camera.ICamera camera,
            ILocator target, Transform myLocator, Vector3 positionOffset)
        {
            //WorldPointとポジションXYを合わせる

            var cameraPos2DVec = camera.WorldToScreenPoint(target.WorldPosition);
            // The gap between this object and the chosen locator is kept, so the locator itself
            // lands on the screen point. Example: with a screen point of (400,300), a locator 10
            // units right of this object and zero offset, this object moves to (390,300).
            var differenceVector = myLocator.position - _transform.position;
            
            _transform.position = cameraPos2DVec - differenceVector + positionOffset;
        }


        private void BindImpl(ILocator target, Transform myLocator,
            Vector3? positionOffset = null)
        {
            // The camera is resolved at bind time and reused by each LateUpdate until the next
            // Bind.
            m_Camera = ServiceLocator.Resolve<ObnoZo.Graphics.Camera.ICamera>();

            // Any earlier binding is disposed before the new target is stored. This order matters
            // if that disposal clears the binding fields.
            if (m_BindingDisposable != null)
            {
                m_BindingDisposable.Dispose();
            }

            m_BindTarget = target;

            // The disposable handed to the target resets the target, the disposable and the binder
            // transform when it is disposed. BindingSubLocatorName is not reset there.
            m_BindingDisposable = target.Bind(this, Disposable.Create(() =>
            {
                m_BindTarget = null;
                m_BindingDisposable = null;
                m_BinderTransform = null;
            }));

            m_BinderTransform = myLocator;

            m_PositionOffset = positionOffset ?? Vector3.zero;
        }


        public void Bind(ILocator target, Vector3? positionOffset = null,
            Quaternion? rotationOffset = null)
        {
            // This overload aligns this object's own transform and records no sub-locator name.
            BindingSubLocatorName = null;
            BindImpl(target, _transform, positionOffset);
        }


        public void Bind(string binderSubLocatorName, ILocator target, Vector3? positionOffset = null,
            Quaternion? rotationOffset = null)
        {
            BindingSubLocatorName = binderSubLocatorName;
            // An unknown name throws KeyNotFoundException from the lookup, after
            // BindingSubLocatorName has already been set.
            BindImpl(target, m_SubLocators[binderSubLocatorName], positionOffset);
        }


        public void Match(ILocator target, Vector3? positionOffset = null,
            Quaternion? rotationOffset = null)
        {
            // Match resolves the camera on each call and leaves the binding fields untouched.
            // While a binding exists, the next LateUpdate realigns to the bound target.
            var camera = ServiceLocator.Resolve<ObnoZo.Graphics.Camera.ICamera>();

            MatchImpl(camera, target, _transform, positionOffset ?? Vector3.zero);
        }


        public void Match(string binderSubLocatorName, ILocator target, Vector3? positionOffset = null,
            Quaternion? rotationOffset = null)
        {
            var camera = ServiceLocator.Resolve<ObnoZo.Graphics.Camera.ICamera>();
            MatchImpl(camera, target, m_SubLocators[binderSubLocatorName], positionOffset ?? Vector3.zero);
        }


        public void UnBind()
        {
            // Disposes the binding and clears every binding field, including the sub-locator name.
            // With nothing bound, it only resets the fields.
            if (m_BindingDisposable != null)
            {
                m_BindingDisposable.Dispose();
                m_BindingDisposable = null;
            }

            m_BindTarget = null;
            m_BinderTransform = null;
            BindingSubLocatorName = null;
        }
    }
}
