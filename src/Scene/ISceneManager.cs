using Cysharp.Threading.Tasks;

namespace ObnoZo.Scene
{
    /// <summary>
    /// Check IsChanging before starting a transition; overlapping scene changes are not guarded
    /// here.
    /// </summary>
    public interface ISceneManager
    {
        /// <summary>
        /// シーン遷移中かどうか(このフラグ見て遷移可能か判断する)
        /// </summary>
        bool IsChanging { get; }

        /// <summary>
        /// ゲーム開始時など最初に呼び出してもらうようにしてください。
        /// </summary>
        /// <param name="args">シーン遷移時の引数</param>
        UniTask StartSceneAsync( object args );

        /// <summary>
        /// シーン遷移
        /// </summary>
        /// <param name="nextScene">遷移先シーン名</param>
        /// <param name="args">シーン遷移時の引数</param>
        UniTask ChangeSceneAsync( string nextScene, object args );
    }
}
