using System;
using UniRx;

namespace ObnoZo
{
    /// <summary>
    /// Holds one service per type argument. Registering again replaces the service, and a
    /// registration that was replaced no longer withdraws anything when it is disposed.
    /// </summary>
    public static class ServiceLocator
    {
        static class Entry<T>
        {
            public static T Instance;
            public static object Owner;
            public static Subject<T> Registered = new();
        }

        /// <summary>
        /// Disposing the result withdraws this registration.
        /// </summary>
        public static IDisposable Register<T>(T instance)
        {
            var owner = new object();
            Entry<T>.Instance = instance;
            Entry<T>.Owner = owner;
            Entry<T>.Registered.OnNext(instance);

            return Disposable.Create(() =>
            {
                if (Entry<T>.Owner == owner)
                {
                    Entry<T>.Instance = default;
                    Entry<T>.Owner = null;
                }
            });
        }

        /// <summary>
        /// Gives default when nothing is registered, so callers may use ?. on the result.
        /// </summary>
        public static T Resolve<T>()
        {
            return Entry<T>.Instance;
        }

        /// <summary>
        /// Delivers the service once and completes: at once when it is registered, otherwise on its
        /// next registration.
        /// </summary>
        public static IObservable<T> ResolveAsync<T>()
        {
            if (Entry<T>.Owner != null)
            {
                return Observable.Return(Entry<T>.Instance);
            }

            return Entry<T>.Registered.First();
        }
    }
}
