/*
 * Shows the string found under this sink's Id through an address view built on the first value; if
 * no view can be built, the value is dropped.
 */
using ObnoZo.Graphics;
using ObnoZo.Sts;

namespace ObnoZo.Sts
{
    public sealed class AddressSink : SingleTypeSinkBase<string>
    {
        IAddressView m_View = null;

        protected override void Receive(string address)
        {
            if (m_View == null)
            {
                m_View = ViewFactory.CreateAddressView(gameObject);
                if (m_View == null) return;
            }

            m_View.SetAddress(address);
        }
    }
}
