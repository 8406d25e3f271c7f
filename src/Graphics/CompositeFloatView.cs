/*
 * Spreads one value across several IFloatView segments, filling each up to m_Division before
 * moving on, and sets the remaining segments to zero.
 */
using System.Linq;
using UnityEngine;

namespace ObnoZo.Graphics
{
    public class CompositeFloatView : MonoBehaviourEx, IFloatView
    {
        [SerializeField] private GameObject[] m_FloatViewObjects;

        [SerializeField] private float m_Max = 1f;
        [SerializeField] private float m_Division = 1f;

        private IFloatView[] m_FloatViews;
        
        public void SetValue(float value)
        {
            if (m_FloatViews == null)
            {
                // This is resolved once, on first use, and each object must carry an IFloatView
                // component.
                m_FloatViews = m_FloatViewObjects.Select(obj => obj.GetComponent<IFloatView>()).ToArray();
            }

            // Example: division 1, max 3, three views and value 1.5 give 1, 0.5 and 0. A negative
            // value clamps to 0 and zeroes every view.
            value = Mathf.Clamp(value, 0, m_Max);
            
            var i = 0;
            while (value > 0)
            {
                if (value >= m_Division)
                {
                    m_FloatViews[i++].SetValue(m_Division);
                    value -= m_Division;
                }
                else
                {
                    m_FloatViews[i++].SetValue(value);
                    break;
                }
            }

            while (i < m_FloatViews.Length)
            {
                m_FloatViews[i].SetValue(0);
                i++;
            }
        }
    }
}
