/*
 * Drives a loading screen that persists across scenes: a fader that covers the view and a gauge
 * fed by Progress. The screen registers itself as the ILoadingView for its lifetime. Callers run
 * StartLoading, report progress values, then run FinishLoading.
 */
using Cysharp.Threading.Tasks;
using ObnoZo.Tween;
using ObnoZo.UI;
using System;
using UniRx;
using UnityEngine;

namespace ObnoZo.Scene
{
    public class LoadingViewBase : MonoBehaviourEx, ILoadingView
    {
        [SerializeInHierarchy("Fader")]
        [SerializeField] protected AlphaTweener m_Fader = default;
        [SerializeInHierarchy("LoadingGauge")]
        [SerializeField] protected UIGauge m_Gauge = default;


        public IProgress<float> Progress { get; private set; }

        private void Awake()
        {
            DontDestroyOnLoad(this);
            Progress = Cysharp.Threading.Tasks.Progress.Create<float>(r => m_Gauge.SetValue(r, 1f, true));
            ServiceLocator.Register<ILoadingView>(this).AddTo(this);
        }

        public async UniTask StartLoading(bool isImmediate)
        {
            // An immediate start covers the screen at once. Otherwise the gauge is hidden while
            // the fader rises from 0 to 1, and then it is shown reset to 0.
            if (isImmediate)
            {
                m_Fader.SetAlpha(1.0f);
                m_Gauge.gameObject.SetActive(true);
                m_Gauge.SetValue(0.0f, 1f, false);
            }
            else
            {
                m_Gauge.gameObject.SetActive(false);
                m_Fader.SetAlpha(0.0f);
                await m_Fader.StartTransition(1.0f, 1);
                m_Gauge.gameObject.SetActive(true);
                m_Gauge.SetValue(0.0f, 1f, false);
            }
        }

        public async UniTask FinishLoading()
        {
            // Waits one Normal animation duration, hides the gauge, and starts the fade-out
            // without awaiting it, so this method returns before the fader is clear.
            await UniTask.Delay(TimeSpan.FromSeconds(CommonConst.GetAnimationDuration(AnimationDurationType.Normal)), false, PlayerLoopTiming.Update);
            m_Gauge.gameObject.SetActive(false);
            m_Fader.StartTransition(0f, 1).Forget();
        }
    }
}
