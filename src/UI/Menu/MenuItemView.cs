/*
 * Menu item that relays pointer enter and pointer click as the Focused and Clicked events. It
 * forwards focus state to every IFocusable in its children except itself. ExposeArgs refreshes
 * "CursorAnchor" with the world position, then lets subclasses add entries to the same dictionary
 * before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;
using ObnoZo.Sts;

namespace ObnoZo.UI.Menu
{
    public class MenuItemView : MonoBehaviourEx, IMenuItem, IFocusable, IMenuItemPointerInput, IViewModel, IPointerClickHandler, IPointerEnterHandler
    {
        private IFocusable[] m_Focusables;
        private Transform _transform;
        private Subject<Unit> m_Focused = new Subject<Unit>();
        private Subject<Unit> m_Clicked = new Subject<Unit>();

        public bool IsDecidable => true;

        public Vector2 CursorMoveAnchor => GetCursorAnchor();

        private void Awake()
        {
            m_Focused.AddTo(this);
            m_Clicked.AddTo(this);
            // GetComponentsInChildren also returns this object's own components, so this component
            // is excluded. Otherwise SetFocusing would call itself without end.
            m_Focusables = GetComponentsInChildren<IFocusable>().Where(component => component != this).ToArray();
        }

        private Vector2 GetCursorAnchor()
        {
            if (_transform == null) _transform = transform;
            return _transform.position;
        }

        public void SetFocusing(bool isFocusing)
        {
            foreach (var focusable in m_Focusables)
            {
                focusable.SetFocusing(isFocusing);
            }
        }

        /// <summary>
        /// One dictionary is reused across calls, so callers get the same instance and entries
        /// persist between exposures.
        /// </summary>
        protected Dictionary<string, object> ExposableArgs { get; } = new Dictionary<string, object>();
        
        public IReadOnlyDictionary<string, object> ExposeArgs()
        {
            ExposableArgs["CursorAnchor"] = GetCursorAnchor();

            OnArgsExposing();

            return ExposableArgs;
        }

        protected virtual void OnArgsExposing()
        {
        }

        public IObservable<Unit> Focused => m_Focused;
        public IObservable<Unit> Clicked => m_Clicked;

        public void OnPointerClick(PointerEventData eventData)
        {
            m_Clicked.OnNext(Unit.Default);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            m_Focused.OnNext(Unit.Default);
        }
    }
}
