namespace ObnoZo.Time
{
    /// <summary>
    /// A clock its owner can pause, and must Dispose to stop.
    /// </summary>
    public interface IPausableClock : IClock, IPausable, System.IDisposable
    {
    }
}
