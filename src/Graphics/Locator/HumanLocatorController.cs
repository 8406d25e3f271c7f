/*
 * Holds a character's hand and camera locators and binds props to hands as catch and release
 * events arrive. Awake builds the locators from the serialized transforms. Start subscribes to
 * HandBindEventReceiver and registers clip events from the catch sheets on the animator. A catch
 * binds a prop's binder, found through LocatorBinderCollection, to a hand locator, and a release
 * unbinds it and may snap it onto a transfer locator. Both collections are set from outside, and
 * while either is null, catches or transfers are skipped.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace ObnoZo.Graphics.Locator
{
    public class HumanLocatorController : MonoBehaviourEx
    {
        [SerializeField] private Animator m_Animator;
        [SerializeField] private Transform m_CameraLocatorTransform;
        [SerializeField] private Transform[] m_RightHandLocatorTransforms;
        [SerializeField] private Transform[] m_LeftHandLocatorTransforms;

        [SerializeField] private HandBindEventReceiver m_HandBindEventReceiver;

        private ILocator[] m_RightHandLocators;
        private ILocator[] m_LeftHandLocators;
        
        public ILocator CameraLocator { get; private set; }
        public ILocatorBinderCollection LocatorBinderCollection { private get; set; }
        public IReadOnlyDictionary<string, ILocator> TransferLocators { private get; set; }

        /// <summary>
        /// handLocatorIndex is the event's slot, 0 to 3, so each hand needs transforms up to the
        /// highest slot its events use, or the lookup throws.
        /// </summary>
        public ILocator GetHandLocator(int handLocatorIndex, bool isRightHand) => isRightHand
            ? m_RightHandLocators[handLocatorIndex]
            : m_LeftHandLocators[handLocatorIndex];

        private void Awake()
        {
            if (m_CameraLocatorTransform != null)
            {
                // CameraLocator stays null when no camera transform is assigned, which OnDestroy
                // checks for.
                CameraLocator = LocatorFactory.Create(m_CameraLocatorTransform);
            }

            m_RightHandLocators = m_RightHandLocatorTransforms.Select(t=>LocatorFactory.Create(t)).ToArray();
            m_LeftHandLocators = m_LeftHandLocatorTransforms.Select(t=>LocatorFactory.Create(t)).ToArray();
        }

        private void Start()
        {
            // AddTo ends each subscription when this object is destroyed.
            m_HandBindEventReceiver.CatchedByRightHand.Subscribe(arg =>
            {
                CatchImpl(arg.propLocatorPath, arg.locatorIndex, true);
            }).AddTo(this);
            
            m_HandBindEventReceiver.CatchedByLeftHand.Subscribe(arg =>
            {
                CatchImpl(arg.propLocatorPath, arg.locatorIndex, false);
            }).AddTo(this);
            
            m_HandBindEventReceiver.ReleasedByRightHand.Subscribe(arg =>
            {
                ReleaseImpl(arg.locatorIndex, true, arg.transferLocatorName);
            }).AddTo(this);
            
            m_HandBindEventReceiver.ReleasedByLeftHand.Subscribe(arg =>
            {
                ReleaseImpl(arg.locatorIndex, false, arg.transferLocatorName);
            }).AddTo(this);
            
            if(m_Animator != null)
            {
                // GetBehaviour returns the first CatchStateMachineBehaviour found in the animator
                // controller.
                var catchBehaviour = m_Animator.GetBehaviour<CatchStateMachineBehaviour>();
                // A controller without catch states has no events to register.
                if (catchBehaviour == null) return;

                // Sheets are matched to clips by asset name, so a sheet must share its clip's
                // name. Add throws if two sheets share a name.
                var map = new Dictionary<string, AnimationCatchEventSheet>();
                foreach (var eventSheet in catchBehaviour.EventSheetList)
                {
                    map.Add(eventSheet.name, eventSheet);
                }
                
                foreach (var animationClip in m_Animator.runtimeAnimatorController.animationClips)
                {
                    if (map.ContainsKey(animationClip.name))
                    {
                        map[animationClip.name].RegisterAnimationEvent(animationClip);
                    }
                }
            }
        }

        private void OnDestroy()
        {
            if (CameraLocator != null)
            {
                CameraLocator.UnBind();
            }

            foreach (var hand in m_RightHandLocators)
            {
                hand.UnBind();
            }

            foreach (var hand in m_LeftHandLocators)
            {
                hand.UnBind();
            }
        }

        private void CatchImpl(string propLocatorPath, int handLocatorIndex, bool isRightHand)
        {
            var locator = GetHandLocator(handLocatorIndex, isRightHand);

            if (LocatorBinderCollection != null)
            {
                // Example: "Cup/Handle" binds the Cup binder's Handle sub-locator to the hand,
                // while "Cup/" leaves path[1] empty and binds the Cup binder's own transform.
                // Parts after the second are ignored, and an unknown binder id is skipped.
                var path = propLocatorPath.Split('/');

                if (path.Length >= 2 && LocatorBinderCollection.TryGetLocatorBinder(path[0], out var binder))
                {
                    if (string.IsNullOrEmpty(path[1]))
                    {
                        binder.Bind(locator);
                    }
                    else
                    {
                        binder.Bind(path[1], locator);
                    }
                }
            }
        }

        private void ReleaseImpl(int handLocatorIndex, bool isRightHand, string transferLocatorName = null)
        {
            var handLocator = GetHandLocator(handLocatorIndex, isRightHand);

            // The binder is read from the hand locator, so a release needs no prop name.
            var binder = handLocator.Binder;
            if (binder != null)
            {
                // This is read before UnBind, because LocatorBinder.UnBind clears
                // BindingSubLocatorName.
                var subLocatorName = binder.BindingSubLocatorName;

                binder.UnBind();

                if (!string.IsNullOrEmpty(transferLocatorName) && TransferLocators != null &&
                    TransferLocators.TryGetValue(transferLocatorName, out var locator))
                {
                    if (string.IsNullOrEmpty(subLocatorName))
                    {
                        // Match aligns the prop once and, unlike Bind, does not keep following the
                        // transfer locator.
                        binder.Match(locator);
                    }
                    else
                    {
                        binder.Match(subLocatorName, locator);
                    }
                }
            }
        }

        /// <summary>
        /// Drops every hand binding without any transfer, unlike an animation-driven release.
        /// </summary>
        public void ReleaseAllProps()
        {
            foreach (var hand in m_RightHandLocators)
            {
                hand.UnBind();
            }

            foreach (var hand in m_LeftHandLocators)
            {
                hand.UnBind();
            }
        }
    }
}
