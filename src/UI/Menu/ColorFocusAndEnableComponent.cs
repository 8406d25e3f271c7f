/*
 * Tints a UI Graphic on the same object with one of four serialized colors, chosen from two flags:
 * enabled and focusing. SetEnabled and SetFocusing each update their flag and then reapply the
 * color. The Graphic is looked up on the first refresh, so either setter may be called first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObnoZo.UI.Menu
{
    internal sealed class ColorFocusAndEnableComponent : MonoBehaviourEx, IFocusable, IEnablable
    {
        [SerializeField] private Color m_EnabledAndFocusingColor;
        [SerializeField] private Color m_EnabledAndUnfocusingColor;
        [SerializeField] private Color m_DisabledAndFocusingColor;
        [SerializeField] private Color m_DisabledAndUnfocusingColor;

        private bool m_isEnabled;
        private bool m_isFocusing;
        private Graphic m_Graphic;

        /// <summary>
        /// Uses both flags together to pick the color. For example, enabled false and focusing true
        /// gives the disabled-and-focusing color.
        /// </summary>
        private void Refresh()
        {
            if (m_Graphic == null)
            {
                m_Graphic = GetComponent<Graphic>();
            }
            
            if (m_isEnabled && m_isFocusing)
            {
                m_Graphic.color = m_EnabledAndFocusingColor;
            }
            else if (m_isEnabled)
            {
                m_Graphic.color = m_EnabledAndUnfocusingColor;
            }
            else if (m_isFocusing)
            {
                m_Graphic.color = m_DisabledAndFocusingColor;
            }
            else
            {
                m_Graphic.color = m_DisabledAndUnfocusingColor;
            }
        }

        public void SetEnabled(bool isEnabled)
        {
            m_isEnabled = isEnabled;
            Refresh();
        }

        public void SetFocusing(bool isFocusing)
        {
            m_isFocusing = isFocusing;
            Refresh();
        }
    }
}
