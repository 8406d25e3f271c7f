/*
 * Writes a float as text into whichever text component ViewFactory finds on this object, with an
 * optional lower and upper bound. A value past a bound shows either the bound itself or a message
 * fetched from IMessageManager by m_OutOfRangeMessageId, depending on m_isClamp.
 */
using ObnoZo.Message;
using UnityEngine;

namespace ObnoZo.Graphics
{
    internal sealed class FloatToTextAdapter : MonoBehaviourEx, IFloatView
    {
        /// <summary>
        /// This is passed to float.ToString, and the empty default gives the general format.
        /// </summary>
        [SerializeField] private string m_Format = "";

        [SerializeField] private bool m_HasMinValue;
        [SerializeField] private float m_MinValue;
        
        [SerializeField] private bool m_HasMaxValue;
        [SerializeField] private float m_MaxValue;

        [SerializeField] private bool m_isClamp;
        [SerializeField] private string m_OutOfRangeMessageId;

        private ITextView m_TextView;

        private bool HasMinOrMaxValue => m_HasMinValue || m_HasMaxValue;

        public void SetValue(float value)
        {
            // A missing text component leaves m_TextView null, so each call returns early and
            // tries again.
            if (m_TextView == null)
            {
                m_TextView = ViewFactory.CreateTextView(gameObject);
                if (m_TextView == null)
                {
                    return;
                }
            }

            // The lower bound is checked first. Example: max 100 with clamping on and a value of
            // 120 shows "100"; with clamping off it shows the out-of-range message.
            if (m_HasMinValue && value < m_MinValue)
            {
                if (m_isClamp)
                {
                    m_TextView.SetText(m_MinValue.ToString(m_Format));
                }
                else
                {
                    m_TextView.SetText(ServiceLocator.Resolve<IMessageManager>().Get(m_OutOfRangeMessageId));
                }
            }
            else if(m_HasMaxValue && value > m_MaxValue)
            {
                if (m_isClamp)
                {
                    m_TextView.SetText(m_MaxValue.ToString(m_Format));
                }
                else
                {
                    m_TextView.SetText(ServiceLocator.Resolve<IMessageManager>().Get(m_OutOfRangeMessageId));
                }
            }
            else
            {
                m_TextView.SetText(value.ToString(m_Format));
            }
        }
    }
}
