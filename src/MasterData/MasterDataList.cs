/*
 * Keeps a serialized array of master-data records in a ScriptableObject asset and registers a
 * loaded asset in ServiceLocator as IMasterDataList<T>.
 */
using UnityEngine;

namespace ObnoZo.MasterData
{
    public class MasterDataList<T> : ScriptableObject, IMasterDataList<T>
                    where T : IIndexable
    {
        [SerializeField] protected T[] m_List;

        /// <summary>
        /// An out-of-range index returns default(T), which is null for reference types, instead of
        /// throwing.
        /// </summary>
        public T TryGetFromIndex(int index)
        {
            if (index >= 0 && index < m_List.Length)
            {
                return m_List[index];
            }
            else
            {
                return default(T);
            }
        }

        public int Count => m_List.Length;

        /// <summary>
        /// Loads the asset at a Resources path; the registration handle is discarded.
        /// </summary>
        protected static void InitializeImpl(string dataPath)
        {
            ServiceLocator.Register<IMasterDataList<T>>(Resources.Load<MasterDataList<T>>(dataPath));
        }
    }
}
