/*
 * Checks the foundation pieces: the service locator's rules for registering, resolving, waiting
 * and withdrawing, token cancellation and object survival across a scene load, two Rx subscribe
 * helpers, and read-only dictionary helpers for values and flags.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ObnoZo.Extensions;
using ObnoZo.MasterData;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ObnoZo.Tests
{
    public sealed class FoundationTests : SceneTest
    {
        interface IService
        {
        }

        sealed class Service : IService
        {
        }

        sealed class TokenHolder : MonoBehaviourEx
        {
            /// <summary>
            /// Exposes the protected token that is cancelled when the component is destroyed.
            /// </summary>
            public CancellationToken Token => CancellationTokenOnDestroy;
        }

        [Fact]
        public void ServiceLocatorRegistersResolvesWaitsAndWithdraws()
        {
            Assert.Null(ServiceLocator.Resolve<IService>());
            IService delivered = null;
            // Subscribed before any registration, this waits and is handed the service as soon as
            // Register runs.
            ServiceLocator.ResolveAsync<IService>().Subscribe(s => delivered = s);

            var first = new Service();
            var registration = ServiceLocator.Register<IService>(first);
            Assert.Same(first, delivered);
            Assert.Same(first, ServiceLocator.Resolve<IService>());

            // A replaced registration withdraws nothing; the newest one does.
            var second = new Service();
            var replacement = ServiceLocator.Register<IService>(second);
            // Register returns a disposable; disposing it withdraws the registration only while it
            // is still the current one.
            registration.Dispose();
            Assert.Same(second, ServiceLocator.Resolve<IService>());
            IService atOnce = null;
            // With a service already registered, ResolveAsync delivers it during Subscribe.
            ServiceLocator.ResolveAsync<IService>().Subscribe(s => atOnce = s);
            Assert.Same(second, atOnce);
            replacement.Dispose();
            Assert.Null(ServiceLocator.Resolve<IService>());

            // MasterDataUtil keys by the type argument, not the runtime type.
            using (MasterDataUtil.Register<IService>(first))
            {
                Assert.Same(first, ServiceLocator.Resolve<IService>());
                Assert.Null(ServiceLocator.Resolve<Service>());
            }
        }

        [Fact]
        public void DestroyCancelsTheTokenAndDontDestroyOnLoadKeepsTheObject()
        {
            var holder = Make<TokenHolder>();
            var token = holder.Token;
            var kept = Make<DontDestroyOnLoadObject>();

            // The scene load applies at the step: it destroys the holder, cancelling its token,
            // while the DontDestroyOnLoadObject survives; == null is Unity's check for a destroyed
            // object.
            SceneManager.LoadScene("Next");
            Host.Step();

            Assert.True(token.IsCancellationRequested);
            Assert.True(holder == null);
            Assert.False(kept == null);
        }

        [Fact]
        public void SubscribeOnCompletedIgnoresValuesAndSubscribeWhereCallsOnEachMatch()
        {
            var subject = new Subject<int>();
            var completed = 0;
            var matched = 0;
            // SubscribeOnCompleted calls back only on completion and ignores every value.
            subject.SubscribeOnCompleted(() => completed++);
            // SubscribeWhere calls back for each value equal to 2, so two 2s count twice and 1
            // counts not at all.
            subject.SubscribeWhere(2, () => matched++);

            subject.OnNext(1);
            subject.OnNext(2);
            subject.OnNext(2);
            Assert.Equal(0, completed);
            Assert.Equal(2, matched);

            subject.OnCompleted();
            Assert.Equal(1, completed);
        }

        [Fact]
        public void DictionaryHelpersReadValuesAndFlags()
        {
            IReadOnlyDictionary<string, int> flags = new Dictionary<string, int> { ["on"] = 1, ["off"] = 0, ["negative"] = -1 };

            // Called through the class name, so these cannot bind to same-named extensions in
            // System.Collections.Generic or LINQ.
            Assert.Equal(3, IReadOnlyDictionaryExtensions.ToDictionary(flags).Count);
            Assert.Equal(1, IReadOnlyDictionaryExtensions.GetValueOrDefault(flags, "on"));
            // A missing key gives the default passed, here 7.
            Assert.Equal(7, IReadOnlyDictionaryExtensions.GetValueOrDefault(flags, "missing", 7));

            Assert.True(flags.IsEitherFlagOn(new[] { "off", "on" }));
            Assert.False(flags.IsEitherFlagOn(new[] { "off", "negative", "missing" }));
            Assert.True(flags.IsAllFlagOn(new[] { "on", "negative" }));
            // A missing key counts as off for both flag checks.
            Assert.False(flags.IsAllFlagOn(new[] { "on", "missing" }));
        }
    }
}
