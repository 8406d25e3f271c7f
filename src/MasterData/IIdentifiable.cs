namespace ObnoZo.MasterData
{
    /// <summary>
    /// Idを持つオブジェクトのインターフェイス
    /// /// </summary>
    public interface IIdentifiable
    {
        /// <summary>
        /// Id
        /// </summary>
        string Id { get; }
    }
}
