/*
 * Turns an asset's per-hand catch and release timings into Unity animation events on a clip.
 * RegisterAnimationEvent walks the right-hand list, then the left-hand list, and adds one
 * AnimationEvent per entry. Each function name is CatchBy or ReleaseBy plus RightHand or LeftHand,
 * which Unity matches by name to the handler methods of HandBindEventReceiver.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ObnoZo.Graphics
{
    [CreateAssetMenu(fileName = "CatchEventSheet", menuName = "AnimationEventSheet/Catch EventSheet")]
    public class AnimationCatchEventSheet : ScriptableObject
    {
        [SerializeField] private CatchEvent[] m_RightEventList;
        [SerializeField] private CatchEvent[] m_LeftEventList;

        public void RegisterAnimationEvent(AnimationClip clip)
        {
            RegisterImpl(m_RightEventList, "RightHand", clip);
            RegisterImpl(m_LeftEventList, "LeftHand", clip);
        }

        /// <summary>
        /// handName only builds the function name, so it must stay "RightHand" or "LeftHand" to
        /// match the receiver's methods. A catch carries the prop path as its string, and a release
        /// carries its transfer locator name.
        /// </summary>
        private void RegisterImpl(IEnumerable<CatchEvent> list, string handName, AnimationClip clip)
        {
            foreach (var catchEvent in list)
            {
                var animationEvent = new AnimationEvent();

                if (catchEvent.IsCatch)
                {
                    animationEvent.functionName = "CatchBy" + handName;
                    animationEvent.stringParameter = catchEvent.PropLocatorPath;
                }
                else
                {
                    animationEvent.functionName = "ReleaseBy" + handName;
                    animationEvent.stringParameter = catchEvent.TransferLocatorName;
                }

                // Both kinds put the hand locator slot in the int parameter.
                animationEvent.intParameter = catchEvent.CatchLocatorIndex;
                animationEvent.time = catchEvent.Time;
                
                clip.AddEvent(animationEvent);
            }
        }

        
        [Serializable]
        public class CatchEvent
        {
            /// <summary>
            /// Each value pairs catch or release with a hand locator slot. The unsuffixed pair is
            /// slot 0, and the pairs ending in ロケータ2, ロケータ3 and ロケータ4 are slots 1 to 3.
            /// </summary>
            private enum EventType
            {
                持つ, 離す, 持つ_ロケータ2, 離す_ロケータ2, 持つ_ロケータ3, 離す_ロケータ3, 持つ_ロケータ4, 離す_ロケータ4
            }
            
            [SerializeField] private int m_Frame;
            [SerializeField] private EventType m_EventType;
            [SerializeField] private string m_TargetProp;
            
            [SerializeField] private string m_LocatorName;
            [SerializeField] private string m_TransferLocatorName;
            
            /// <summary>
            /// Frame 45 gives 1.5, the value written to AnimationEvent.time.
            /// </summary>
            public float Time => m_Frame / 30f;
            public bool IsCatch => m_EventType == EventType.持つ || m_EventType == EventType.持つ_ロケータ2 || m_EventType == EventType.持つ_ロケータ3 || m_EventType == EventType.持つ_ロケータ4;
            public bool IsRelease => !IsCatch;
            /// <summary>
            /// A stored value outside the eight declared ones throws NotSupportedException.
            /// </summary>
            public int CatchLocatorIndex => m_EventType switch
            {
                EventType.持つ => 0,
                EventType.離す => 0,
                EventType.持つ_ロケータ2 => 1,
                EventType.離す_ロケータ2 => 1,
                EventType.持つ_ロケータ3 => 2,
                EventType.離す_ロケータ3 => 2,
                EventType.持つ_ロケータ4 => 3,
                EventType.離す_ロケータ4 => 3,
                _ => throw new NotSupportedException()
            };
            /// <summary>
            /// An empty locator name yields "Prop/", which HumanLocatorController binds to the
            /// prop's own transform.
            /// </summary>
            public string PropLocatorPath => m_TargetProp + "/" + m_LocatorName;
            public string TransferLocatorName => m_TransferLocatorName;
        }
    }
}
