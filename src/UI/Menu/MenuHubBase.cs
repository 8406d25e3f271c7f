/*
 * Runs a hub menu that leads to sub-menus. Enter enables input and opens the hub menu built by the
 * subclass's CreateMenu. Deciding item i exits the hub and opens the sub-menu with id
 * m_SubMenuIds[i]; cancelling a sub-menu exits it and reopens the hub. Cancelling the hub raises
 * ExitStarted, exits the current menu, runs ExitImpl, then raises ExitFinished and destroys this
 * object. m_CurrentMenu holds one menu at a time, and all async work is tied to this object's
 * destruction.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using ObnoZo.Input;
using UniRx;
using UnityEngine;

namespace ObnoZo.UI.Menu
{
    public abstract class MenuHubBase : MonoBehaviourEx
    {
        [SerializeField] private Transform m_MenuParent;
        [SerializeField] private string m_HubMenuId;
        [SerializeField] private string[] m_SubMenuIds;
        /// <summary>
        /// These are AsyncSubjects, so a subscriber that arrives after completion still receives
        /// the single notification.
        /// </summary>
        private AsyncSubject<Unit> m_ExitStarted = new AsyncSubject<Unit>();
        private AsyncSubject<Unit> m_ExitFinished = new AsyncSubject<Unit>();
        
        private IInputtableComponent m_InputtableComponent;
        private IMenuPresenter m_CurrentMenu;

        protected abstract IMenuPresenter CreateMenu(string menuId, Transform menuParent);

        public IObservable<Unit> ExitStarted => m_ExitStarted;
        public IObservable<Unit> ExitFinished => m_ExitFinished;

        protected virtual void Awake()
        {
            m_InputtableComponent = GetComponent<IInputtableComponent>();
            m_ExitStarted.AddTo(this);
            m_ExitFinished.AddTo(this);
        }

        public async UniTask Enter(CancellationToken cancellationToken = default)
        {
            // The linked source lets either the caller's token or this object's destruction cancel
            // EnterImpl. It is disposed when Enter returns.
            using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, CancellationTokenOnDestroy);
            m_InputtableComponent.IsInputEnabled = true;
            // The hub menu's entry is started without being awaited, so EnterImpl runs while the
            // menu is still entering.
            OpenHubMenu();
            await EnterImpl(cts.Token);
        }

        protected virtual UniTask EnterImpl(CancellationToken cancellationToken)
        {
            return UniTask.CompletedTask;
        }

        private void Exit()
        {
            m_ExitStarted.OnNext(Unit.Default);
            m_ExitStarted.OnCompleted();

            // If destruction cancels ExitImpl first, both ExitFinished and the destroy are
            // skipped.
            UniTask.Void(async token =>
            {
                await ExitImpl(token);
                if (token.IsCancellationRequested) return;

                m_ExitFinished.OnNext(Unit.Default);
                m_ExitFinished.OnCompleted();
                Destroy(gameObject);
            }, CancellationTokenOnDestroy);
            
            // The current menu exits alongside ExitImpl, and its task is not awaited.
            if (m_CurrentMenu != null) m_CurrentMenu.Exit(CancellationTokenOnDestroy);
        }

        protected virtual UniTask ExitImpl(CancellationToken cancellationToken)
        {
            return UniTask.CompletedTask;
        }

        private void OpenHubMenu()
        {
            m_CurrentMenu = CreateMenu(m_HubMenuId, m_MenuParent);
            m_CurrentMenu.Cancelled.Subscribe(_ => Exit()).AddTo(this);
            m_CurrentMenu.Decided.Subscribe(HubMenuDecided).AddTo(this);
            m_CurrentMenu.Enter(0, true, GetHubMenuArgs(), CancellationTokenOnDestroy);
        }

        protected virtual IReadOnlyDictionary<string, object> GetHubMenuArgs() => null;

        private void HubMenuDecided(int index)
        {
            UniTask.Void(async token =>
            {
                await m_CurrentMenu.Exit(token);
                if (token.IsCancellationRequested) return;
                
                OpenSubMenu(index);
            }, CancellationTokenOnDestroy);
        }

        private void OpenSubMenu(int index)
        {
            // The index comes straight from the hub's Decided value, so hub item i needs a
            // matching entry in m_SubMenuIds.
            m_CurrentMenu = CreateMenu(m_SubMenuIds[index], m_MenuParent);
            m_CurrentMenu.Cancelled.Subscribe(_ => SubMenuCancelled()).AddTo(this);
            m_CurrentMenu.Enter(0, true, GetSubMenuArgs(index), CancellationTokenOnDestroy).Forget();
        }

        protected virtual IReadOnlyDictionary<string, object> GetSubMenuArgs(int index) => null;

        private void SubMenuCancelled()
        {
            UniTask.Void(async token =>
            {
                await m_CurrentMenu.Exit(token);
                if (token.IsCancellationRequested) return;
                
                OpenHubMenu();
            }, CancellationTokenOnDestroy);
        }
    }
}
