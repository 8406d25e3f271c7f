/*
 * Contract for views that take an address string through SetAddress.
 */
namespace ObnoZo.Graphics
{
    public interface IAddressView
    {
        void SetAddress( string address );
    }
}
