/*
 * Shows a string received under its Id through a text view created lazily; if no view can be
 * built, the value is dropped.
 */
using ObnoZo.Graphics;
using ObnoZo.StateMachine;

namespace ObnoZo.Sts
{
    public class TextSink : SingleTypeSinkBase<string>
    {
        ITextView m_Text = null;


        protected override void Receive(string arg)
        {
            if (m_Text == null)
            {
                m_Text = ViewFactory.CreateTextView(gameObject);
                if (m_Text == null) return;
            }

            m_Text.SetText(arg);
        }
    }
}
