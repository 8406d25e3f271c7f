/*
 * Subscribes to a float stream under its Id and shows each changed value through a float view
 * created on the first value.
 */
using ObnoZo.Graphics;
using ObnoZo.Sts;

namespace ObnoZo.Sts
{
    public class FloatObserverSink : SingleTypeObserverSinkBase<float>
    {
        IFloatView m_View = null;

        protected override void OnValueChanged(float value)
        {
            if (m_View == null)
            {
                m_View = ViewFactory.CreateFloatView(gameObject);
                if (m_View == null) return;
            }

            m_View.SetValue(value);
        }
    }
}
