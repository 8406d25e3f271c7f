/*
 * Gives the _Old menu view its focus targets, one per object in an inspector-assigned list, in the
 * list's order.
 */
using UnityEngine;
using System.Linq;

namespace ObnoZo.UI.Menu
{
    public class EmbeddedMenuView_Old : MenuView_Old
    {
        [SerializeField] private GameObject[] m_FocusTargets;

        protected override IMenuFocusTarget_Old[] GetFocusTargets()
        {
            return m_FocusTargets.Select(obj => obj.GetComponent<IMenuFocusTarget_Old>()).ToArray();
        }
    }
}
