namespace ObnoZo.SaveData
{
    /// <summary>
    /// Visit must call the visitor for fields in the same order every time, since saved data
    /// follows that order.
    /// </summary>
    public interface IVisitable
    {
        /// <summary>
        /// セーブ対象データを走る予約（通知）
        /// </summary>
        /// <param name="visitor">訪問者</param>
        void Visit( ISaveDataVisitor visitor );
    }
}
