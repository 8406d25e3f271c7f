/*
 * Receives an argument dictionary and passes it down the hierarchy. If the dictionary holds a
 * "MenuItemList", it spawns one prefab instance per entry, places it at the anchor plus a fixed
 * offset per index, and hands it that entry's arguments. With m_isCreateToBack set, the list is
 * walked back to front and each new item becomes the first sibling, so it draws behind the items
 * created before it. Positions and names still follow the original order.
 */
using System.Collections.Generic;
using System.Linq;
using ObnoZo.Sts;
using UnityEngine;

namespace ObnoZo.UI.Menu
{
    public class ListMenuSink : MonoBehaviourEx, ISink
    {
        [SerializeField] private GameObject m_MenuItemPrefab;
        [SerializeField] private Vector2 m_MenuItemAnchorPosition;
        [SerializeField] private Vector2 m_MenuItemOffset;
        [SerializeField] private bool m_isCreateToBack;

        private Transform _transform;

        public void ReceiveArgs(IReadOnlyDictionary<string, object> args)
        {
            if (_transform == null) _transform = transform;
            
            CascadeSink.CascadeReceive(args, _transform, true);
            
            if (args.GetArg("MenuItemList", out IReadOnlyList<IReadOnlyDictionary<string, object>> menuItemArgsList))
            {
                if (m_isCreateToBack)
                {
                    menuItemArgsList = menuItemArgsList.Reverse().ToList();
                }
                
                for (var i = 0; i < menuItemArgsList.Count; i++)
                {
                    // Example with Count 3 and create-to-back set: at i=0 the reversed list gives
                    // the original last entry, so rightPosIndex is 2, the item sits at anchor +
                    // offset*2 and is named MenuItem2.
                    var rightPosIndex = m_isCreateToBack ? menuItemArgsList.Count - 1 - i : i;
                    var menuItemObj = Instantiate(m_MenuItemPrefab, _transform);
                    menuItemObj.name = $"MenuItem{rightPosIndex}";
                    var menuItemTransform = menuItemObj.transform;
                    menuItemTransform.localPosition = m_MenuItemAnchorPosition + m_MenuItemOffset * rightPosIndex;
                    if (m_isCreateToBack)
                    {
                        menuItemTransform.SetAsFirstSibling();
                    }
                    var menuItemArgsSink = menuItemObj.GetComponent<ISink>();
                    if (menuItemArgsSink != null) menuItemArgsSink.ReceiveArgs(menuItemArgsList[i]);
                }
            }
        }
    }
}
