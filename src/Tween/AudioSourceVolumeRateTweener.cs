/*
 * Tweens an AudioSource's volume as a rate of a serialized maximum: origin and target are rates,
 * and the volume written is the rate times that maximum.
 */
using Cysharp.Threading.Tasks;
using System.Threading;
using UnityEngine;

namespace ObnoZo.Tween
{
    // This script is dependent on the initial settings.
    // So you'd better not to change of the settings in runtime.
    [RequireComponent(typeof(AudioSource))]
    public sealed class AudioSourceVolumeRateTweener : TweenerBase
    {
        [SerializeField] private float m_MaxVolume;

        private AudioSource m_TargetSource;
        private float m_Origin;
        private float m_Destination;

        protected override void Awake()
        {
            base.Awake();

            m_TargetSource = GetComponent<AudioSource>();
        }

        protected override void InterpolateImpl(float ratio)
        {
            // With a maximum of 0.8, going from rate 0.5 to 1 at ratio 0.5 makes the volume 0.75 ×
            // 0.8 = 0.6.
            m_TargetSource.volume = (m_Origin * (1 - ratio) + m_Destination * ratio) * m_MaxVolume;
        }

        protected override void FinishImpl()
        {
            m_TargetSource.volume = m_Destination * m_MaxVolume;
        }

        public UniTask StartTransition(float destination, float duration, float delay = 0, bool isExit = false, CancellationToken cancellationToken = default)
        {
            // The current volume is turned back into a rate, so the maximum must be nonzero; a
            // volume of 0.4 with a maximum of 0.8 gives 0.5.
            m_Origin = m_TargetSource.volume / m_MaxVolume;
            m_Destination = destination;

            return StartTransition(duration, delay, isExit, cancellationToken);
        }

        public void SetRate(float rate)
        {
            m_TargetSource.volume = rate * m_MaxVolume;
        }
    }
}
