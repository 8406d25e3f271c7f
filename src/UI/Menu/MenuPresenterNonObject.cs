/*
 * Plain-object presenter that has the subclass instantiate a view object on each Enter. It relays
 * that view's focus index, decided and cancelled events through its own streams, so subscribers
 * keep one source across view instances. Enter and Exit each hold a CancellationDisposable in
 * Disposables while awaiting the view, so Dispose cancels any pending enter or exit. A completed
 * Exit drops the view and its subscriptions, and Focus and SetEnabled then do nothing until the
 * next Enter.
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
    public abstract class MenuPresenterNonObject : IMenuPresenter
    {
        protected CompositeDisposable Disposables { get; private set; } = new CompositeDisposable();
        /// <summary>
        /// Holds only the subscriptions to the current view. They are kept apart from Disposables
        /// so Exit can drop them without ending the presenter's own streams.
        /// </summary>
        private CompositeDisposable m_MenuViewDisposables;
        
        /// <summary>
        /// Starts at -1 until a view reports a focus index.
        /// </summary>
        private ReactiveProperty<int> m_FocusingIndex = new ReactiveProperty<int>(-1);
        private Subject<int> m_Decided = new Subject<int>();
        private Subject<Unit> m_Cancelled = new Subject<Unit>();

        private IMenuView_Old m_View;
        private ISink m_Sink;

        private readonly Transform m_MenuParent;

        public IReadOnlyReactiveProperty<int> FocusingIndex => m_FocusingIndex;
        public IObservable<int> Decided => m_Decided;
        public IObservable<Unit> Cancelled => m_Cancelled;
        
        protected abstract GameObject InstantiateViewObject(Transform parent);

        public MenuPresenterNonObject(Transform menuParent)
        {
            m_FocusingIndex.AddTo(Disposables);
            m_Decided.AddTo(Disposables);
            m_Cancelled.AddTo(Disposables);

            m_MenuParent = menuParent;
        }

        public virtual void Dispose()
        {
            m_MenuViewDisposables?.Dispose();
            Disposables.Dispose();
        }
        
        public virtual async UniTask Enter(int initialFocusIndex, bool isInitialEnabled = true, IReadOnlyDictionary<string, object> args = null, CancellationToken cancellationToken = default)
        {
            var viewObject = InstantiateViewObject(m_MenuParent);
            m_View = viewObject.GetComponent<IMenuView_Old>();
            m_MenuViewDisposables = new CompositeDisposable();
            m_View.FocusingIndex.Subscribe(index => m_FocusingIndex.Value = index).AddTo(m_MenuViewDisposables);
            // The subject is subscribed as the observer, so a completion or error from the view's
            // stream also ends this presenter's stream.
            m_View.Decided.Subscribe(m_Decided).AddTo(m_MenuViewDisposables);
            m_View.Cancelled.Subscribe(m_Cancelled).AddTo(m_MenuViewDisposables);
            m_Sink = viewObject.GetComponent<ISink>();
            if (m_Sink != null && args != null) m_Sink.ReceiveArgs(args);

            SetEnabled(isInitialEnabled);
            
            var cancellationDisposable = new CancellationDisposable().AddTo(Disposables);
            using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationDisposable.Token, cancellationToken);
            await m_View.Enter(cts.Token);
            var isCancelled = cts.IsCancellationRequested;
            // Removing the call's cancellation from Disposables also disposes it.
            Disposables.Remove(cancellationDisposable);
            // If cancelled, the initial focus is not applied.
            if (isCancelled) return;
            
            m_View.Focus(initialFocusIndex);
        }
        
        public virtual async UniTask Exit(CancellationToken cancellationToken = default)
        {
            var cancellationDisposable = new CancellationDisposable().AddTo(Disposables);
            using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationDisposable.Token, cancellationToken);
            await m_View.Exit(cts.Token);
            var isCancelled = cts.IsCancellationRequested;
            Disposables.Remove(cancellationDisposable);
            // On cancellation the view and its subscriptions are kept, so a later Exit can run on
            // the same view.
            if (isCancelled) return;

            m_MenuViewDisposables.Dispose();
            m_MenuViewDisposables = null;
            m_View = null;
            m_Sink = null;
        }

        public void Focus(int focusIndex)
        {
            m_View?.Focus(focusIndex);
        }
        
        public virtual void SetEnabled(bool isEnabled)
        {
            m_View?.SetEnabled(isEnabled);
        }
    }
}
