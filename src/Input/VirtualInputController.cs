/*
 * Declares an empty sealed class with no fields or members.
 */
namespace ObnoZo.Input
{
    public sealed class VirtualInputController
    {
        
    }
}
