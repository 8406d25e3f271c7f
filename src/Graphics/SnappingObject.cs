/*
 * Makes an object copy the world pose of an anchor transform each frame, plus a fixed offset,
 * between StartSnapping and FinishSnapping.
 */
using UnityEngine;

namespace ObnoZo.Graphics
{
    public class SnappingObject : MonoBehaviourEx
    {
        private Vector3 m_PositionOffset = Vector3.zero;
        private Quaternion m_RotationOffset = Quaternion.identity;
        private Transform m_Anchor = default;
        
        private Transform _transform;

        void Awake()
        {
            _transform = transform;
        }

        /// <summary>
        /// Runs in LateUpdate, so the anchor has already moved in this frame's Update.
        /// </summary>
        void LateUpdate()
        {
            if (m_Anchor != null)
            {
                // The position offset is in world space and ignores the anchor's rotation; the
                // rotation offset is applied in the anchor's local frame.
                _transform.position = m_Anchor.position + m_PositionOffset;
                _transform.rotation = m_Anchor.rotation * m_RotationOffset;
            }
        }

        public void StartSnapping(Transform target, Vector3? positionOffset = null,
                                  Quaternion? rotationOffset = null)
        {
            m_Anchor = target;
            m_PositionOffset = positionOffset ?? Vector3.zero;
            m_RotationOffset = rotationOffset ?? Quaternion.identity;
        }

        /// <summary>
        /// The object stays where it was last placed.
        /// </summary>
        public void FinishSnapping()
        {
            m_Anchor = null;
        }
    }
}
