/*
 * Subscribes to a bool stream under its Id and shows each changed value through a boolean view
 * created on the first value.
 */
using ObnoZo.Graphics;
using ObnoZo.Sts;

namespace ObnoZo.Sts
{
    public class BooleanObserverSink : SingleTypeObserverSinkBase<bool>
    {
        IBooleanView m_View = null;

        protected override void OnValueChanged(bool value)
        {
            if (m_View == null)
            {
                m_View = ViewFactory.CreateBooleanView(gameObject);
                if (m_View == null) return;
            }

            m_View.SetValue(value);
        }
    }
}
