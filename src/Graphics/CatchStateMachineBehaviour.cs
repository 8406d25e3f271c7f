/*
 * Holds a serialized list of AnimationCatchEventSheet entries on an Animator state and exposes the
 * array read-only.
 */
using UnityEngine;

namespace ObnoZo.Graphics
{
    /// <summary>
    /// 状態変化を捉えるStateMachineBehaviour
    /// </summary>
    public class CatchStateMachineBehaviour : StateMachineBehaviour
    {
        [SerializeField] private AnimationCatchEventSheet[] m_EventSheetList = default;
        public AnimationCatchEventSheet[] EventSheetList => m_EventSheetList;
    }
}
