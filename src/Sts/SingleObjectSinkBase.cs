/*
 * Sink component that takes only the value stored under its serialized Id from the incoming
 * arguments and passes it, untyped, to Receive; a missing key does nothing.
 */
using ObnoZo.Sts;
using System.Collections.Generic;
using UnityEngine;

namespace ObnoZo.Sts
{
    public abstract class SingleObjectSinkBase : MonoBehaviourEx, ISink
    {
        [SerializeField] string m_Id;
        protected string Id => m_Id;

        public void ReceiveArgs(IReadOnlyDictionary<string, object> args)
        {
            if (args.TryGetValue(m_Id, out var value))
            {
                Receive(value);
            }
        }

        protected abstract void Receive(object value);
    }
}
