/*
 * Relays SetEnabled to every IEnablable component on this object and its descendants. The
 * components are looked up afresh on each call, so children added or removed between calls are
 * picked up.
 */
using Cysharp.Threading.Tasks;
using System.Linq;
using UnityEngine;

namespace ObnoZo.UI
{
    /// <summary>
    /// 子ゲームオブジェクトのIEnablableコンポーネント
    /// （IEnablableオブジェクト）へのSetEnabled()を呼べる。
    /// 振る舞いがForwardするだけなので、
    /// スクロールビューのような傍目には単一のUIにみせたいときに組み合わせる。
    ///
    /// GetComponent、GetComponentsInChildrenは時間がかかる処理なので、
    /// 他UI技術からの呼び出しは適切な回数にすること。
    /// </summary>
    internal sealed class CascadeEnablable : MonoBehaviourEx, IEnablable
    {
        public void SetEnabled(bool isEnabled)
        {
            // GetComponentsInChildren also returns this component, so it is filtered out to keep
            // SetEnabled from calling itself without end. Other IEnablable components on the same
            // GameObject are still called.
            foreach (var enablable in
                GetComponentsInChildren<IEnablable>().Where(component => component != this))
            {
                enablable.SetEnabled(isEnabled);
            }
        }
    }
}
