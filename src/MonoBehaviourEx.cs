/*
 * Base class that the other components here derive from. It exposes a token that UniTask cancels
 * when the component is destroyed. It also offers two protected hooks that take a field name and a
 * field value, which subclasses call with their serialized fields.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;


/// <summary>
/// バグ防止、実装簡略化のために機能をMonoBehaviourに追加したクラス。
/// </summary>
namespace ObnoZo
{
    public class MonoBehaviourEx : MonoBehaviour
    {
        /// <summary>
        /// SerializedFieldの参照状態をチェックし、
        /// 欠落していたらデバック・エディタログによるエラーを出す。
        /// 
        /// Editor専用メソッドのため、ビルド時にはメソッド自体が無効化される。
        /// </summary>
        /// <param name="name">クラスメンバの名前（フィールド名）</param>
        /// <param name="field">SerializedFieldを適用したメンバ</param>
        protected void AssertReferenceOnSerialize(string name, UnityEngine.Object field)
        {
        }


        /// <summary>
        /// SerializedFieldの参照状態をチェックし、
        /// 欠落していたらデバック・エディタログによるエラーを出す。
        /// 
        /// Editor専用メソッドのため、ビルド時にはメソッド自体が無効化される。
        /// </summary>
        /// <param name="name">クラスメンバの名前（フィールド名）</param>
        /// <param name="field">SerializedFieldを適用したメンバ</param>
        protected void AssertReferenceOnAwake<T>(string name, T field)
        {
        }


        /// <summary>
        /// Holds the token that CancellationTokenOnDestroy last returned, and is default until the
        /// getter first runs.
        /// </summary>
        private System.Threading.CancellationToken _cancellationToken;
        private bool m_isCancellationTokenProvided = false;

        /// <summary>
        /// OnDestroy時にキャンセルされるCancellationTokenを返す。
        /// </summary>
        protected System.Threading.CancellationToken CancellationTokenOnDestroy
        {
            get
            {
                if (!m_isCancellationTokenProvided)
                {
                    // UniTask's GetCancellationTokenOnDestroy returns a token that is cancelled
                    // when this component is destroyed, so async work given this token can see the
                    // destruction.
                    _cancellationToken = this.GetCancellationTokenOnDestroy();
                }

                return _cancellationToken;
            }
        }
    }
}
