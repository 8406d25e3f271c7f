/*
 * Loads extra scenes additively next to the scene it sits in and unloads them when it is
 * destroyed. The handles from SceneManager.LoadScene are kept in a list so that OnDestroy can pass
 * each one to UnloadSceneAsync. ExecuteAlways makes both Awake and OnDestroy also run in the
 * editor outside play mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ObnoZo.Asset;
using ObnoZo.Message;
using ObnoZo.Input;
using ObnoZo.Sound;

namespace ObnoZo.Debug.Scene
{
    /// <summary>
    /// デバッグしたいシーンにアタッチすることで、サービスロケーターシステムをデバッグ実行できます。
    /// </summary>
    [ExecuteAlways]
    sealed class DebugSceneLoader : MonoBehaviourEx
    {
        [SerializeField]
        string[] m_AdditiveScenePathList;

        List<UnityEngine.SceneManagement.Scene> m_LoadedSceneList = new();

        /// <summary>
        /// Loads each listed scene additively and keeps it to unload on destroy.
        /// </summary>
        private void Awake()
        {
            foreach (var path in m_AdditiveScenePathList)
            {
                m_LoadedSceneList.Add(SceneManager.LoadScene(path, new LoadSceneParameters(LoadSceneMode.Additive)));
            }
        }

        private void OnDestroy()
        {
            foreach (var scene in m_LoadedSceneList)
            {
                SceneManager.UnloadSceneAsync(scene);
            }
        }
    }
}
