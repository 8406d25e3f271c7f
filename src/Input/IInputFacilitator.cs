/*
 * Adds IInputtable receivers to a facilitator and removes them from it.
 */
namespace ObnoZo.Input
{
    public interface IInputFacilitator
    {
        void Register( IInputtable inputtable );
        void Unregister( IInputtable inputtable );
    }
}
