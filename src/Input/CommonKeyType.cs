/*
 * Common arrow, decide and cancel keys; Count equals the number of keys, 6.
 */
namespace ObnoZo.Input
{
    public enum CommonKeyType
    {
        ArrowUp = 0,
        ArrowDown,
        ArrowLeft,
        ArrowRight,
        Decide,
        Cancel,
        Count,
    }
}
