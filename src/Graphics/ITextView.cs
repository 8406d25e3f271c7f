/*
 * Puts TextMeshPro and legacy UI Text behind one ITextView, so callers can set text without
 * knowing which component is present. ViewFactory resolves views from a GameObject. For text it
 * builds a wrapper, while for float, integer, boolean and address views it returns the component
 * that implements the interface. Every factory method returns null when nothing suitable is found,
 * so callers must check for null before use.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ObnoZo.Graphics
{
    public interface ITextView
    {
        public void SetText(string text);
    }

    internal sealed class TMProTextView : ITextView
    {
        private TextMeshProUGUI m_Component;

        public TMProTextView(TextMeshProUGUI component)
        {
            m_Component = component;
        }

        public void SetText(string text)
        {
            m_Component.text = text;
        }
    }
    
    internal sealed class UGUITextView : ITextView
    {
        private Text m_Component;

        public UGUITextView(Text component)
        {
            m_Component = component;
        }

        public void SetText(string text)
        {
            m_Component.text = text;
        }
    }

    public static class ViewFactory
    {
        public static ITextView CreateTextView(GameObject gameObject)
        {
            // TextMeshPro wins when both kinds are present on the object.
            if (gameObject.TryGetComponent(out TextMeshProUGUI tmproComponent))
            {
                return new TMProTextView(tmproComponent);
            }

            if (gameObject.TryGetComponent(out Text textComponent))
            {
                return new UGUITextView(textComponent);
            }

            return null;
        }

        public static IFloatView CreateFloatView(GameObject gameObject)
        {
            // TryGetComponent with an interface type finds a component implementing it. The view
            // is that component itself, and no wrapper is allocated.
            if (gameObject.TryGetComponent(out IFloatView component))
            {
                return component;
            }
            
            return null;
        }

        public static IIntegerView CreateIntegerView(GameObject gameObject)
        {
            if (gameObject.TryGetComponent(out IIntegerView component))
            {
                return component;
            }
            
            return null;
        }

        public static IBooleanView CreateBooleanView(GameObject gameObject)
        {
            if (gameObject.TryGetComponent(out IBooleanView component))
            {
                return component;
            }
            
            return null;
        }

        public static IAddressView CreateAddressView(GameObject gameObject)
        {
            if (gameObject.TryGetComponent(out IAddressView component))
            {
                return component;
            }
            
            return null;
        }
    }
}
