/*
 * Shows a bool received under its Id through a boolean view created lazily; if the factory returns
 * null, the value is dropped.
 */
using ObnoZo.Graphics;
using ObnoZo.Sts;
using UnityEngine;

namespace ObnoZo.Sts
{
    public class BooleanSink : SingleTypeSinkBase<bool>
    {
        IBooleanView m_View = null;

        protected override void Receive(bool arg)
        {
            if (m_View == null)
            {
                m_View = ViewFactory.CreateBooleanView(gameObject);
                if (m_View == null) return;
            }

            m_View.SetValue(arg);
        }
    }
}
