/*
 * Moves a prop so that one of its locators, either its own transform or a named sub-locator,
 * coincides with a target ILocator. Bind records the target and realigns every LateUpdate until
 * UnBind or disposal clears the state. Match aligns once and records nothing.
 * HumanLocatorController uses Bind on a catch and Match when a released prop goes to a transfer
 * locator.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace ObnoZo.Graphics.Locator
{
    public class LocatorBinder : MonoBehaviourEx, ILocatorBinder
    {
        [SerializeField] private string m_IdSuffix;
        [SerializeField] private Transform[] m_SubLocatorTransforms;
        
        /// <summary>
        /// This is filled in Awake from the sub-locator transforms and keyed by GameObject name, so
        /// duplicate names make Add throw.
        /// </summary>
        private Dictionary<string, Transform> m_SubLocators = new Dictionary<string, Transform>();
        
        private ILocator m_BindTarget;
        private IDisposable m_BindingDisposable;
        private Transform m_BinderTransform;
        
        private Vector3 m_PositionOffset = Vector3.zero;
        private Quaternion m_RotationOffset = Quaternion.identity;

        private Transform _transform;

        public string IdSuffix => m_IdSuffix;
        public string BindingSubLocatorName { get; private set; }
        
        private void Awake()
        {
            _transform = transform;

            foreach (var subLocatorTransform in m_SubLocatorTransforms)
            {
                m_SubLocators.Add(subLocatorTransform.gameObject.name, subLocatorTransform);
            }
        }

        private void LateUpdate()
        {
            // LateUpdate runs after animation is applied, so the prop follows the target's pose
            // for the current frame.
            if (m_BinderTransform != null && m_BindTarget != null)
            {
                MatchImpl(m_BindTarget, m_BinderTransform, m_PositionOffset, m_RotationOffset);
            }
        }

        private void OnDestroy()
        {
            m_BindingDisposable?.Dispose();
        }

        private void MatchImpl(ILocator target, Transform myLocator, Vector3 positionOffset, Quaternion rotationOffset)
        {
            // Rotation is set first so that the position step reads the sub-locator's rotated
            // position. When the root itself is the locator, the inverse cancels the current
            // rotation, leaving the target rotation times the offset.
            _transform.rotation = target.WorldRotation * Quaternion.Inverse(myLocator.rotation) * _transform.rotation * rotationOffset;
            // Example: with the binder at the origin, a sub-locator at (1,0,0), the target at
            // (5,0,0) and no rotation or offset, the binder moves to (4,0,0), which puts the
            // sub-locator on the target.
            _transform.position = target.WorldPosition - (myLocator.position - _transform.position) + positionOffset;
        }

        private void BindImpl(ILocator target, Transform myLocator, Vector3? positionOffset = null, Quaternion? rotationOffset = null)
        {
            // Only one binding is kept, and any previous one is disposed before the new target is
            // recorded.
            m_BindingDisposable?.Dispose();
            
            m_BindTarget = target;
            // The disposable handed to the target resets this binder's fields when it is disposed.
            m_BindingDisposable = target.Bind(this, Disposable.Create(() =>
            {
                m_BindTarget = null;
                m_BindingDisposable = null;
                m_BinderTransform = null;
                BindingSubLocatorName = null;
            }));
            
            m_BinderTransform = myLocator;
            m_PositionOffset = positionOffset ?? Vector3.zero;
            m_RotationOffset = rotationOffset ?? Quaternion.identity;
        }

        public void Bind(ILocator target, Vector3? positionOffset = null, Quaternion? rotationOffset = null)
        {
            BindingSubLocatorName = null;
            BindImpl(target, _transform, positionOffset, rotationOffset);
        }

        public void Bind(string binderSubLocatorName, ILocator target, Vector3? positionOffset = null,
            Quaternion? rotationOffset = null)
        {
            BindingSubLocatorName = binderSubLocatorName;
            // The name must be a key of m_SubLocators, or the lookup throws KeyNotFoundException.
            BindImpl(target, m_SubLocators[binderSubLocatorName], positionOffset, rotationOffset);
        }
        
        public void Match(ILocator target, Vector3? positionOffset = null, Quaternion? rotationOffset = null)
        {
            MatchImpl(target, _transform, positionOffset ?? Vector3.zero, rotationOffset ?? Quaternion.identity);
        }

        public void Match(string binderSubLocatorName, ILocator target, Vector3? positionOffset = null,
            Quaternion? rotationOffset = null)
        {
            MatchImpl(target, m_SubLocators[binderSubLocatorName], positionOffset ?? Vector3.zero, rotationOffset ?? Quaternion.identity);
        }

        public void UnBind()
        {
            // This also works when nothing is bound, and the fields are cleared either way.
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
