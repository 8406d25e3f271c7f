/*
 * Subscribes to a string stream under its Id and shows each changed value through a text view
 * created on the first value.
 */
using ObnoZo.Graphics;
using ObnoZo.Sts;

namespace ObnoZo.Sts
{
    public class TextObserverSink : SingleTypeObserverSinkBase<string>
    {
        ITextView m_Text = null;

        protected override void OnValueChanged(string value)
        {
            if (m_Text == null)
            {
                m_Text = ViewFactory.CreateTextView(gameObject);
                if (m_Text == null) return;
            }

            m_Text.SetText(value);
        }
    }
}
