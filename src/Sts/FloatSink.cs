/*
 * Shows a float received under its Id through a float view created lazily; if no view can be
 * built, the value is dropped.
 */
using ObnoZo.Graphics;
using ObnoZo.Sts;

namespace ObnoZo.Sts
{
    public class FloatSink : SingleTypeSinkBase<float>
    {
        IFloatView m_View = null;

        protected override void Receive(float arg)
        {
            if (m_View == null)
            {
                m_View = ViewFactory.CreateFloatView(gameObject);
                if (m_View == null) return;
            }

            m_View.SetValue(arg);
        }
    }
}
