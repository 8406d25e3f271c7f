/*
 * Drives a meter bar by moving its RectTransform's anchored x between an empty position and a full
 * position. SetValue maps value/max onto that range. It then either jumps there or starts a linear
 * slide that Update advances by frame time.
 */
using UnityEngine;

namespace ObnoZo.UI
{
    public class UIGauge : MonoBehaviourEx
    {
        [SerializeField]
        private float m_MeterEmptyX;

        [SerializeField]
        private float m_MeterFullX;

        [SerializeField, SerializeInHierarchy("MeterMask/Meter")]
        protected RectTransform m_MeterTransform;


        private float m_Tick;
        private float m_Duration;
        private float m_XOrigin, m_XDestination;


        protected virtual void Awake()
        {
            // The meter starts empty, whatever its position in the scene.
            m_MeterTransform.anchoredPosition = new Vector2(m_MeterEmptyX, m_MeterTransform.anchoredPosition.y);
        }


        protected virtual void Update()
        {
            if (m_Duration > 0)
            {
                m_Tick += UnityEngine.Time.deltaTime;

                if (m_Tick < m_Duration)
                {
                    // This is linear interpolation from origin to destination, weighted by elapsed
                    // time. Example: at 1/12 s of a 1/6 s slide, x is the midpoint.
                    var meterX = m_XOrigin * (m_Duration - m_Tick) / m_Duration + m_XDestination * m_Tick / m_Duration;
                    m_MeterTransform.anchoredPosition = new Vector2(meterX, m_MeterTransform.anchoredPosition.y);
                }
                else
                {
                    // Snapping to the destination on the final frame avoids overshoot, and zeroing
                    // m_Duration stops further updates.
                    m_MeterTransform.anchoredPosition = new Vector2(m_XDestination, m_MeterTransform.anchoredPosition.y);
                    m_Duration = 0;
                }
            }
        }


        public virtual void SetValue(int value, int max, bool isAnime)
        {
            SetValue((float)value, (float)max, isAnime);
        }


        public virtual void SetValue(float value, float max, bool isAnime)
        {
            // Example: with empty at -100 and full at 100, a value of 3 out of a max of 4 gives
            // 200 * 0.75 - 100 = 50. Values are not clamped, so anything outside 0..max places the
            // meter past either end.
            var destination = (m_MeterFullX - m_MeterEmptyX) * value / max + m_MeterEmptyX;

            if (isAnime)
            {
                m_Tick = 0;
                // The slide lasts ten frames at 60 fps, about 0.167 s. A new call starts from the
                // meter's current x, so an interrupted slide carries on from where it was.
                m_Duration = 10f / 60f;

                m_XOrigin = m_MeterTransform.anchoredPosition.x;
                m_XDestination = destination;
            }
            else
            {
                m_Duration = 0;
                m_MeterTransform.anchoredPosition = new Vector2(destination, m_MeterTransform.anchoredPosition.y);
            }
        }
    }
}
