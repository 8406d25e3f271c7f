/*
 * Relays SetEnabled to a fixed set of IEnablable components. They are collected once in Awake from
 * the GameObjects listed in the inspector, so later changes to those objects are not seen.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ObnoZo.UI
{
    /// <summary>
    /// 複数のIEnablableコンポーネントを持ち、それらに一括で伝搬して
    /// SetEnabled()を行う機能を持つクラス。
    ///
    /// GetComponent, GetComponentsの呼び出しは時間がかかるので、
    /// 特例が無い限り呼び出しはAwake()のみにして、
    /// 他UI技術が使っていい回数は最大0回が好ましい。
    /// </summary>
    internal sealed class CompositeEnablable : MonoBehaviourEx, IEnablable
    {
        [SerializeField]
        private GameObject[] m_EnablableObjects;

        private List<IEnablable> m_Enablables;

        private void Awake()
        {
            m_Enablables = new List<IEnablable>();
            for (int i = 0; i < m_EnablableObjects.Length; i++)
            {
                // Only the first IEnablable found on each object is used, and an object without
                // one is dropped without any error.
                if (m_EnablableObjects[i].TryGetComponent<IEnablable>(out var e))
                {
                    m_Enablables.Add(e);
                }
            }
        }

        /// <summary>
        /// Relies on Awake having filled m_Enablables. The calls go out in the order of the
        /// inspector array.
        /// </summary>
        public void SetEnabled(bool isEnabled)
        {
            for (int i = 0; i < m_Enablables.Count; i++)
            {
                m_Enablables[i].SetEnabled(isEnabled);
            }
        }
    }
}
