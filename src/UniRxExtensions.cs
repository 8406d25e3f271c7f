/*
 * Shorthand subscriptions for UniRx observables: one reacts only to completion, the other to
 * values equal to a given value.
 */
using System;
using UniRx;


namespace ObnoZo
{
    public static class UniRxExtensions
    {
        private static void NullFunc<T>(T a)
        {
        }

        public static IDisposable SubscribeOnCompleted<T>(this IObservable<T> observable, Action onCompleted)
        {
            // NullFunc throws away each value, so only completion calls the callback.
            return observable.Subscribe(NullFunc, onCompleted);
        }


        public static IDisposable SubscribeWhere<T>(this IObservable<T> observable, T whereValue, Action callback) where T : IComparable
        {
            // Equality here means CompareTo returns 0, and the matching value is not passed to the
            // callback.
            return observable
                .Where(x => x.CompareTo(whereValue) == 0)
                .Subscribe(_ => callback());
        }
    }
}
