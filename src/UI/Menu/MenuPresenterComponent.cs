/*
 * Presenter on the same object as an _Old menu view; it exposes the view's focus, decide and
 * cancel streams and forwards enable, focus, enter and exit to it. Enter first hands args to an
 * ISink on the object when both exist. It then applies the initial enabled state, awaits the
 * view's entry, and only after that focuses the initial index.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using ObnoZo.Sts;
using UnityEngine;
using UniRx;

namespace ObnoZo.UI.Menu
{
    public class MenuPresenterComponent : MonoBehaviourEx, IMenuPresenter
    {
        protected IMenuView_Old View { get; private set; }
        protected ISink Sink { get; private set; }

        public IReadOnlyReactiveProperty<int> FocusingIndex => View.FocusingIndex;
        public IObservable<int> Decided => View.Decided;
        public IObservable<Unit> Cancelled => View.Cancelled;

        protected virtual void Awake()
        {
            // View is fetched in Awake, so the streams and calls here need Awake to have run.
            View = GetComponent<IMenuView_Old>();
        }

        public virtual async UniTask Enter(int initialFocusIndex, bool isInitialEnabled = true, IReadOnlyDictionary<string, object> args = null, CancellationToken cancellationToken = default)
        {
            // Linking with the destroy token ends the wait if either the caller cancels or this
            // object is destroyed; in that case the initial focus is skipped.
            using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, CancellationTokenOnDestroy);
            
            Sink = GetComponent<ISink>();
            if (Sink != null && args != null) Sink.ReceiveArgs(args);
            
            SetEnabled(isInitialEnabled);

            await View.Enter(cts.Token);
            if (cts.IsCancellationRequested) return;

            View.Focus(initialFocusIndex);
        }

        public virtual async UniTask Exit(CancellationToken cancellationToken = default)
        {
            using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, CancellationTokenOnDestroy);
            await View.Exit(cts.Token);
        }

        public virtual void SetEnabled(bool isEnabled)
        {
            View.SetEnabled(isEnabled);
        }

        public void Focus(int focusIndex)
        {
            View.Focus(focusIndex);
        }
        
        public void Dispose()
        {
        }
    }
}
