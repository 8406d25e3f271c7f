using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using ObnoZo.Input;
using ObnoZo.Sound;
using ObnoZo.Sts;
using UniRx;
using UnityEngine;

namespace ObnoZo.UI.Menu
{
    /// <summary>
    /// Presenter over an <see cref="IMenuView"/>: it takes keys through its own inputtable and
    /// pointer input by item index, and moves focus, decides and cancels by them.
    /// </summary>
    internal sealed class MenuPresenter : IMenuPresenter
    {
        private readonly CompositeDisposable m_Disposables = new CompositeDisposable();

        /// <summary>
        /// -1 until Enter or Focus gives a focus index.
        /// </summary>
        private readonly ReactiveProperty<int> m_FocusingIndex = new ReactiveProperty<int>(-1);
        private readonly Subject<int> m_Decided = new Subject<int>();
        private readonly Subject<Unit> m_Cancelled = new Subject<Unit>();

        private readonly IMenuView m_View;
        private readonly ISink m_Sink;
        private readonly MenuConfig m_Config;
        private readonly IControllableInputtable m_Inputtable;

        public IReadOnlyReactiveProperty<int> FocusingIndex => m_FocusingIndex;
        public IObservable<int> Decided => m_Decided;
        public IObservable<Unit> Cancelled => m_Cancelled;

        /// <summary>
        /// Resolved on each sound, so a player registered after this presenter is still used.
        /// </summary>
        private static IMenuSoundPlayer MenuSoundPlayer => ServiceLocator.Resolve<IMenuSoundPlayer>();

        public MenuPresenter(int uiLevel, int uiBlockingLevel, IMenuView view, ISink sink, IMenuPointerInput pointerInput, MenuConfig config)
        {
            m_View = view;
            m_Sink = sink;
            m_Config = config ?? new MenuConfig();
            m_Inputtable = InputtableFactory.CreateInputtable(uiLevel, uiBlockingLevel, ProcessInput).AddTo(m_Disposables);

            // Pointer input follows the same switch as the keys.
            if (pointerInput != null)
            {
                pointerInput.ItemFocused.Where(_ => m_Inputtable.IsInputEnabled).Subscribe(Focus).AddTo(m_Disposables);
                pointerInput.ItemClicked.Where(_ => m_Inputtable.IsInputEnabled).Subscribe(Decide).AddTo(m_Disposables);
            }
        }

        public void Dispose()
        {
            m_Disposables.Dispose();
        }

        public async UniTask Enter(int initialFocusIndex, bool isInitialEnabled = true, IReadOnlyDictionary<string, object> args = null, CancellationToken cancellationToken = default)
        {
            if (m_Sink != null && args != null) m_Sink.ReceiveArgs(args);

            // The view takes its enabled state in Enter: a DeferredMenuView has no view to enable before it.
            m_Inputtable.IsInputEnabled = isInitialEnabled;

            if (m_Config.IsPlayEnterSe) MenuSoundPlayer?.PlayEnterSe();

            await m_View.Enter(isInitialEnabled, cancellationToken);
            // On cancellation the initial focus is never applied.
            if (cancellationToken.IsCancellationRequested) return;

            Focus(initialFocusIndex);
        }

        public UniTask Exit(CancellationToken cancellationToken = default)
        {
            m_Inputtable.IsInputEnabled = false;
            return m_View.Exit(cancellationToken);
        }

        public void SetEnabled(bool isEnabled)
        {
            m_Inputtable.IsInputEnabled = isEnabled;
            m_View.SetEnabled(isEnabled);
        }

        public void Focus(int focusIndex)
        {
            m_View.ChangeFocus(focusIndex);
            m_FocusingIndex.Value = focusIndex;
        }

        private bool ProcessInput(IDeviceInput input, double deltaSeconds, double mouseDeltaSeconds)
        {
            // Before Enter has focused a node there is no node to decide.
            return MenuViewUtil.ProcessMenuKey(input, MoveFocus, () => { if (m_FocusingIndex.Value >= 0) Decide(m_FocusingIndex.Value); }, Cancel);
        }

        private void MoveFocus(Vector2 direction)
        {
            var index = MenuViewUtil.FindFocusIndex(m_View.Nodes, node => node.IsDecidable, node => node.CursorMoveAnchor, m_FocusingIndex.Value, direction, m_Config.IsCursorLoopForbidden);
            if (index < 0) return;

            MenuSoundPlayer?.PlayCursorSe();
            Focus(index);
        }

        /// <summary>
        /// Shared by the Decide key and pointer clicks, so IsNeverDecide also stops clicks.
        /// </summary>
        private void Decide(int index)
        {
            if (m_Config.IsNeverDecide) return;

            if (!m_View.Nodes[index].IsDecidable)
            {
                MenuSoundPlayer?.PlayDeniedSe();
                return;
            }

            MenuSoundPlayer?.PlayDecideSe();
            m_Decided.OnNext(index);
        }

        private void Cancel()
        {
            if (m_Config.IsNeverCancel) return;

            MenuSoundPlayer?.PlayCancelSe();
            m_Cancelled.OnNext(Unit.Default);
        }
    }
}
