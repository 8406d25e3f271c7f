using System;
using System.Threading;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace ObnoZo.Scene
{
    /// <summary>
    /// シーンのスターター
    /// </summary>
    public interface ISceneStarter
    {
        /// <summary>
        /// 追加で読み込むシーン達
        /// </summary>
        IEnumerable<string> AdditiveScene { get; }

        /// <summary>
        /// シーン起動に必要な初期化を自動で行う処理を記述する
        /// </summary>
        /// <param name="args">シーン遷移時の引数</param>
        /// <param name="cancellationToken">キャンセルトークン</param>
        /// <param name="progress">進捗情報</param>
        UniTask InitializeSceneAsync( object args, CancellationToken cancellationToken, IProgress<float> progress );
    }
}
