using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using ObnoZo.Input;
using ObnoZo.Sound;
using UniRx;
using UnityEngine;

namespace ObnoZo.UI.Menu
{
    /// <summary>
    /// Older menu view: it takes keys through the IInputtableComponent on its own object and moves
    /// focus over the targets a subclass supplies, as MenuPresenter does over its view's nodes.
    /// Cursor loops are always allowed here.
    /// </summary>
    public abstract class MenuView_Old : MonoBehaviourEx, IMenuView_Old
    {
        /// <summary>
        /// -1 until the first Focus.
        /// </summary>
        private readonly ReactiveProperty<int> m_FocusingIndex = new ReactiveProperty<int>(-1);
        private readonly Subject<int> m_Decided = new Subject<int>();
        private readonly Subject<Unit> m_Cancelled = new Subject<Unit>();

        private IInputtableComponent m_InputtableComponent;
        private IEnterable m_Enterable;
        private IMenuFocusTarget_Old[] m_Targets;
        private IReadOnlyList<IMenuCursor> m_Cursors;
        private Func<IDeviceInput, bool> m_ProcessOtherKeyInput;

        /// <summary>
        /// Gets the input that is not a menu key; its result decides whether the input is absorbed.
        /// </summary>
        public Func<IDeviceInput, bool> ProcessOtherKeyInput { set => m_ProcessOtherKeyInput = value; }
        public IReadOnlyReactiveProperty<int> FocusingIndex => m_FocusingIndex;
        public IObservable<int> Decided => m_Decided;
        public IObservable<Unit> Cancelled => m_Cancelled;

        /// <summary>
        /// Resolved on each sound, so a player registered later is still used.
        /// </summary>
        private static IMenuSoundPlayer MenuSoundPlayer => ServiceLocator.Resolve<IMenuSoundPlayer>();

        /// <summary>
        /// Called once in Awake; the targets' order gives the focus indices.
        /// </summary>
        protected abstract IMenuFocusTarget_Old[] GetFocusTargets();

        protected virtual void Awake()
        {
            m_FocusingIndex.AddTo(this);
            m_Decided.AddTo(this);
            m_Cancelled.AddTo(this);

            m_InputtableComponent = GetComponent<IInputtableComponent>();
            m_InputtableComponent.ProcessInput = ProcessInput;
            m_Enterable = GetComponent<IEnterable>();
            m_Targets = GetFocusTargets();
            m_Cursors = MenuViewUtil.GetCursors(this);
        }

        public UniTask Enter(CancellationToken cancellationToken = default)
        {
            return m_Enterable != null ? m_Enterable.Enter(cancellationToken) : UniTask.CompletedTask;
        }

        public UniTask Exit(CancellationToken cancellationToken = default)
        {
            m_InputtableComponent.IsInputEnabled = false;
            return m_Enterable != null ? m_Enterable.Exit(cancellationToken) : UniTask.CompletedTask;
        }

        public void SetEnabled(bool isEnabled)
        {
            m_InputtableComponent.IsInputEnabled = isEnabled;
        }

        public void Focus(int index)
        {
            if (m_FocusingIndex.Value >= 0)
            {
                m_Targets[m_FocusingIndex.Value].SetFocusing(false);
            }

            var target = m_Targets[index];
            target.SetFocusing(true);

            var args = target.ExposeArgs();
            foreach (var cursor in m_Cursors)
            {
                cursor.ReceiveArgs(args);
            }

            m_FocusingIndex.Value = index;
        }

        private bool ProcessInput(IDeviceInput input, double deltaSeconds, double mouseDeltaSeconds)
        {
            // Before the first Focus there is no target to decide.
            return MenuViewUtil.ProcessMenuKey(input, MoveFocus, () => { if (m_FocusingIndex.Value >= 0) Decide(m_FocusingIndex.Value); }, Cancel)
                || (m_ProcessOtherKeyInput != null && m_ProcessOtherKeyInput(input));
        }

        private void MoveFocus(Vector2 direction)
        {
            var index = MenuViewUtil.FindFocusIndex(m_Targets, target => target.IsDecidable, target => target.CursorMoveAnchor, m_FocusingIndex.Value, direction, isCursorLoopForbidden: false);
            if (index < 0) return;

            MenuSoundPlayer?.PlayCursorSe();
            Focus(index);
        }

        private void Decide(int index)
        {
            if (!m_Targets[index].IsDecidable)
            {
                MenuSoundPlayer?.PlayDeniedSe();
                return;
            }

            MenuSoundPlayer?.PlayDecideSe();
            m_Decided.OnNext(index);
        }

        private void Cancel()
        {
            MenuSoundPlayer?.PlayCancelSe();
            m_Cancelled.OnNext(Unit.Default);
        }
    }
}
