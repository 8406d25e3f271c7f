using ObnoZo.Sts;
using System.Collections.Generic;
using UnityEngine;

namespace ObnoZo.Sts
{
    // Push args down to descendants' sinks
    public class CascadeSink : MonoBehaviourEx, ISink
    {
        /// <summary>
        /// When true, a child holding any sink stops the descent there, and its subtree is left to
        /// that sink.
        /// </summary>
        [SerializeField] bool m_AllowsToSwallow = true;

        Transform _transform = null;

        public void ReceiveArgs(IReadOnlyDictionary<string, object> args)
        {
            if (_transform == null) _transform = transform;

            CascadeReceive(args, _transform, m_AllowsToSwallow);
        }

        /// <summary>
        /// Depth first: each child's sinks get the args before that child's own children are
        /// visited.
        /// </summary>
        public static void CascadeReceive(IReadOnlyDictionary<string, object> args, Transform parent, bool allowsToSwallow = true)
        {
            for (var i = 0; i < parent.childCount; ++i)
            {
                var descendant = parent.GetChild(i);
                // This includes a CascadeSink on a child, which forwards the args further down
                // itself, so its subtree is not visited again here.
                var sinks = descendant.gameObject.GetComponents<ISink>();

                for (int k = 0; k < sinks.Length; ++k)
                {
                    sinks[k].ReceiveArgs(args);
                }

                // For example, a child with a TextSink still receives the args, but its
                // grandchildren do not unless this flag is false.
                if ((allowsToSwallow && sinks.Length > 0) || descendant.GetComponent<CascadeSink>() != null) continue;

                CascadeReceive(args, descendant, allowsToSwallow);
            }
        }
    }
}
