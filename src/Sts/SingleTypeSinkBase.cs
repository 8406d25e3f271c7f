/*
 * Narrows the untyped value to T; null, or a value of another type, is ignored.
 */
using ObnoZo.Sts;

namespace ObnoZo.Sts
{
    public abstract class SingleTypeSinkBase<T> : SingleObjectSinkBase
    {
        protected sealed override void Receive(object obj)
        {
            if (obj is not T) return;

            Receive((T)obj);
        }

        protected abstract void Receive(T value);
    }
}
