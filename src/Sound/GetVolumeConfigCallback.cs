/*
 * Callback that returns the integer volume setting for a volume parameter index.
 */
namespace ObnoZo.Sound
{
    public delegate int GetVolumeConfigCallback( int volumeParameterIndex );
}
