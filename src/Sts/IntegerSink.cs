/*
 * Shows an int received under its Id through an integer view created lazily; if no view can be
 * built, the value is dropped.
 */
using ObnoZo.Graphics;
using ObnoZo.Sts;

namespace ObnoZo.Sts
{
    public class IntegerSink : SingleTypeSinkBase<int>
    {
        IIntegerView m_View = null;

        protected override void Receive(int arg)
        {
            if (m_View == null)
            {
                m_View = ViewFactory.CreateIntegerView(gameObject);
                if (m_View == null) return;
            }

            m_View.SetValue(arg);
        }
    }
}
