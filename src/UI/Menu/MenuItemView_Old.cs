/*
 * Focus target for the _Old menu views. It always reports itself as decidable and passes focus
 * state to the IFocusable components beneath it, except itself. It exposes its world position as
 * "CursorAnchor", together with any entries a subclass adds in OnArgsExposing. The argument
 * dictionary is one shared instance, refreshed on each ExposeArgs call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ObnoZo.Sts;

namespace ObnoZo.UI.Menu
{
    public class MenuItemView_Old : MonoBehaviourEx, IMenuFocusTarget_Old, IViewModel
    {
        private IFocusable[] m_Focusables;
        private Transform _transform;

        public bool IsDecidable => true;

        public Vector2 CursorMoveAnchor => GetCursorAnchor();
        
        private void Awake()
        {
            // The list is collected once in Awake, so children added later are not focused.
            m_Focusables = GetComponentsInChildren<IFocusable>().Where(component => component != this).ToArray();
        }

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
        
        private Vector2 GetCursorAnchor()
        {
            if (_transform == null) _transform = transform;
            return transform.position;
        }

        public void SetFocusing(bool isFocusing)
        {
            foreach (var focusable in m_Focusables)
            {
                focusable.SetFocusing(isFocusing);
            }
        }
    }
}
