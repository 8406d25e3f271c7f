/*
 * Shows a float as an Image fill amount, scaled by m_Max.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObnoZo.Graphics
{
    internal sealed class FloatToImageFillAdapter : MonoBehaviourEx, IFloatView
    {
        [SerializeField] private float m_Max = 1;
        private Image m_Image;

        public void SetValue(float value)
        {
            // If no Image is found, the call does nothing and the lookup runs again next time.
            if (m_Image == null)
            {
                m_Image = GetComponent<Image>();
                if (m_Image == null)
                {
                    return;
                }
            }
            
            // With m_Max 100, a value of 25 gives a fill of 0.25.
            m_Image.fillAmount = value / m_Max;
        }
    }
}
