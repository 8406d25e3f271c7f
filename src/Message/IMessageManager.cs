using UniRx;

namespace ObnoZo.Message
{
    /// <summary>
    /// Language carries the current value and then every change.
    /// </summary>
    public interface IMessageManager
    {
        /// <summary>
        /// 監視対象（言語変更を監視してね）
        /// </summary>
        IReadOnlyReactiveProperty<LanguageCode> Language { get; }
        /// <summary>
        /// 指定したメッセージIdを取得します。
        /// </summary>
        /// <param name="messageId">メッセージId</param>
        string Get( string messageId );
    }
}
