/*
 * Shakes a transform up and down around its resting local position, picking a new random offset on
 * every third frame that is neither paused nor idle. StartShake records the resting position and
 * arms the shake, Update moves the transform, and StopShake puts it back, so the three share the
 * origin and the frame counter.
 */
using UnityEngine;

namespace ObnoZo.Graphics
{
    public sealed class ShakeController : Time.PausableBehaviour
    {
        bool m_isShaking;
        Vector3 m_PosOrigin = default;
        float m_PrevOffsetY = 0.0f;
        int m_SameDirectionFrameCount = 0;
        int m_FrameResidue = 0;

        private const int c_FrameInterval = 3;

        private float m_ShakeAmplitude = default;
        
        private Transform _transform;

        void Awake()
        {
            _transform = transform;
            m_PosOrigin = _transform.localPosition;
        }

        void Update()
        {
            if(!m_isShaking || IsPausing.Value) return;
            
            // 揺れ制御
            if(m_FrameResidue == 0)
            {
                // The cosine of a random angle in [0, π] gives a factor in [-1, 1]; amplitude 0.2
                // and angle π/3 give an offset of 0.1.
                var offVert = m_ShakeAmplitude * Mathf.Cos(Random.Range(0, Mathf.PI));
                
                // A zero on either side counts as a change of direction, so the first step after
                // StartShake always resets the run.
                if (offVert * m_PrevOffsetY > 0.0f)
                {
                    // 直前と同じ向きが続く場合は6回に一度逆向きにしてガタガタさを強調
                    m_SameDirectionFrameCount++;
                    if(m_SameDirectionFrameCount > 5)
                    {
                        offVert = -offVert;
                        m_SameDirectionFrameCount = 0;
                    }
                }
                else
                {
                    m_SameDirectionFrameCount = 0;
                }
                m_PrevOffsetY = offVert;
                _transform.localPosition = m_PosOrigin + new Vector3(0f, offVert, 0f);
            }
            // The counter cycles 0, 1, 2, so the position changes on one frame in three; paused
            // frames do not advance it.
            m_FrameResidue = (m_FrameResidue + 1) % c_FrameInterval;
        }
        
        public void StartShake(float amplitude)
        {
            // Re-arming while already shaking keeps the first origin, so the current offset is not
            // folded into the rest position.
            if (!m_isShaking)
            {
                m_PosOrigin = _transform.localPosition;
            }

            m_PrevOffsetY = 0.0f;
            m_SameDirectionFrameCount = 0;
            m_ShakeAmplitude = amplitude;
            m_isShaking = true;
            m_FrameResidue = 0;
        }

        public void StopShake()
        {
            _transform.localPosition = m_PosOrigin;
            m_isShaking = false;
        }
    }
}
