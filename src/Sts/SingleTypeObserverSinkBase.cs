/*
 * Subscribes to an observable received under its Id and skips repeated equal values; the
 * subscription is tied to this component's lifetime and kept in Disposable.
 */
using ObnoZo.Sts;
using UniRx;

namespace ObnoZo.Sts
{
    public abstract class SingleTypeObserverSinkBase<T> : SingleTypeSinkBase<System.IObservable<T>>
    {
        protected System.IDisposable Disposable { get; private set; }

        protected override void Receive(System.IObservable<T> stream)
        {
            Disposable = stream.DistinctUntilChanged().Subscribe(OnValueChanged).AddTo(this);
        }

        protected abstract void OnValueChanged(T value);
    }
}
