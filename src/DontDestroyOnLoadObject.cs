/*
 * Keeps its GameObject alive across scene loads by calling DontDestroyOnLoad as soon as the
 * component wakes.
 */
using UnityEngine;


namespace ObnoZo
{
    /// <summary>
    /// 破棄しないオブジェクトどうしのDDoLを保証するクラス。
    /// </summary>
    public class DontDestroyOnLoadObject : MonoBehaviourEx
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
