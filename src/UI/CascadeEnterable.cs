/*
 * Fans Enter and Exit out to every IEnterable component on this object and its descendants. Each
 * method returns one task that completes after all of the children have finished. The components
 * are looked up again on each call. The same cancellation token goes to every child.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace ObnoZo.UI
{
    /// <summary>
    /// 子ゲームオブジェクトのIEnterableコンポーネント（IEnterableオブジェクト）への
    /// Enter()/Exit()を呼べる。
    /// 振る舞いがForwardするだけなので、
    /// スクロールビューのような傍目には単一のUIにみせたいときに組み合わせる。
    /// 
    /// * 同名の非IEnterableオブジェクトにはForwardしない。
    ///
    /// GetComponent、GetComponentsInChildrenは時間がかかる処理なので、
    /// 他UI技術からの呼び出しは適切な回数にすること。
    /// </summary>
    internal sealed class CascadeEnterable : MonoBehaviourEx, IEnterable
    {
        public UniTask Enter(CancellationToken cancellationToken = new CancellationToken())
        {
            //リストを毎回newしRAMを使用するため、このコードは効率が悪い。
            //有効にしない運用をおすすめする。
            List<UniTask> parallelEnters = new List<UniTask>();
            // This component is excluded from the search, or else Enter would call itself without
            // end.
            foreach (var enterable in
                GetComponentsInChildren<IEnterable>()
                    .Where(component => component != this))
            {
                parallelEnters.Add(enterable.Enter(cancellationToken));
            }

            // WhenAll lets the children's transitions run side by side. With no children the list
            // is empty, and the returned task is already complete.
            return UniTask.WhenAll(parallelEnters);
        }

        public UniTask Exit(CancellationToken cancellationToken = new CancellationToken())
        {
            //リストを毎回newしRAMを使用するため、このコードは効率が悪い。
            //有効にしない運用をおすすめする。
            List<UniTask> parallelEnters = new List<UniTask>();
            // This is the same lookup as in Enter. Here the list named parallelEnters collects the
            // children's Exit tasks.
            foreach (var enterable in
                GetComponentsInChildren<IEnterable>()
                    .Where(component => component != this))
            {
                parallelEnters.Add(enterable.Exit(cancellationToken));
            }

            return UniTask.WhenAll(parallelEnters);
        }
    }
}
