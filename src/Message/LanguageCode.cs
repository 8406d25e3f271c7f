/*
 * Supported languages: Japanese is 0, English is 1, and Unspecified is -1.
 */
namespace ObnoZo.Message
{
    /// <summary>
    /// 言語コード
    /// </summary>
    public enum LanguageCode
    {
        Unspecified = -1,
        Japanese = 0,
        English = 1,
    }
}
