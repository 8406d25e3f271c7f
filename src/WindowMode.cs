/*
 * Window display modes: borderless, windowed and full screen.
 */
namespace ObnoZo
{
    /// <summary>
    /// ウィンドウモード
    /// </summary>
    public enum WindowMode
    {
        Borderless,
        Window,
        FullScreen,
    }
}
