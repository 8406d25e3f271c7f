/*
 * Fades one exposed AudioMixer parameter, in decibels, toward a target built from a volume level,
 * a mute flag and a compression flag. Each setter updates its flag and calls StartTransition.
 * StartTransition stops any running fade, then either sets the value at once or tweens it every
 * frame through an EveryUpdate subscription. m_Disposable holds that subscription and
 * m_CompletionSource holds the task its caller awaits.
 */
using Cysharp.Threading.Tasks;
using ObnoZo.Tween;
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.Audio;
using Time = UnityEngine.Time;
using UniRx;

namespace ObnoZo.Sound
{
    internal sealed class AudioMixerVolumeController
    {
        public AudioMixerVolumeController(AudioMixer mixer, string param)
        {
            TargetMixer = mixer;
            Parameter = param;
        }

        private AudioMixer TargetMixer { get; }
        private string Parameter { get; }

        /// <summary>
        /// Starts at full level, 9.
        /// </summary>
        public int VolumeLevel { get; private set; } = CommonSoundConst.VolumeLevelMax;
        public bool IsCompressed { get; private set; } = false;
        public bool IsMute { get; private set; } = false;

        private const float c_MinimumDecibel = -80;
        private const float c_CompressDecibel = 15;

        private UniTaskCompletionSource m_CompletionSource = null;
        private IDisposable m_Disposable = null;

        private float Volume
        {
            get
            {
                TargetMixer.GetFloat(Parameter, out var value);
                return value;
            }
            set => TargetMixer.SetFloat(Parameter, value);
        }

        private float GetDecibelFromLevel(int level)
        {
            // Computes 20·log2(level/9), so each halving costs 20 dB: level 9 gives 0 dB, level 4
            // about -23.4 dB, level 1 about -63.4 dB, and level 0 drops to the -80 dB floor.
            var norm = (float) level / CommonSoundConst.VolumeLevelMax;

            if (norm > 0.0001f) return 20.0f * Mathf.Log10(norm) / Mathf.Log10(2);
            else return c_MinimumDecibel;
        }

        private float GetTargetDecibel()
        {
            // Mute overrides both level and compression.
            if (IsMute) return c_MinimumDecibel;

            var decibel = GetDecibelFromLevel(VolumeLevel);
            if (IsCompressed)
            {
                // Compression lowers the target by 15 dB but not below -80; level 1 compressed
                // gives about -78.4 dB.
                decibel -= c_CompressDecibel;
                return decibel >= c_MinimumDecibel ? decibel : c_MinimumDecibel;
            }
            else return decibel;
        }

        private void FinishUpdate()
        {
            // The field is cleared before the task completes, so a fade started by code resuming
            // from that task is neither cleared nor disposed; only the finished subscription is
            // disposed.
            var disposable = m_Disposable;
            m_Disposable = null;
            m_CompletionSource.TrySetResult();
            disposable.Dispose();
        }

        private UniTask StartTransition(float destination, float duration, float delay, CancellationToken cancellationToken)
        {
            // Fades start from the mixer's current value, so an interrupted fade carries on from
            // where it stopped.
            var decibelOrigin = Volume;

            // 進行中の演出は終了する
            UniTaskCompletionSource interruptedSource = null;
            if (m_Disposable != null)
            {
                m_Disposable.Dispose();
                m_Disposable = null;
                // The interrupted fade's awaiter completes normally rather than being cancelled,
                // once this fade is set up, so a fade that the resumed code starts takes over.
                interruptedSource = m_CompletionSource;
                m_CompletionSource = null;
            }

            // 即時変化
            if (duration == 0.0f)
            {
                // With zero duration the value is set now, any delay is ignored, and the task
                // completes at once.
                Volume = destination;
                interruptedSource?.TrySetResult();
                return UniTask.CompletedTask;
            }

            var elapsedTime = 0.0f;

            // 徐々に変化
            m_CompletionSource = new UniTaskCompletionSource();
            m_Disposable = Observable.EveryUpdate().Subscribe(_ =>
            {
                // Cancellation leaves the value where it is and completes the task normally, not
                // as cancelled.
                if (cancellationToken.IsCancellationRequested)
                {
                    FinishUpdate();
                    return;
                }

                elapsedTime += UnityEngine.Time.deltaTime;
                // The value stays unchanged for the first delay seconds.
                if (delay > 0.0f && elapsedTime < delay)
                {
                    return;
                }

                if (elapsedTime < delay + duration)
                {
                    // t runs from 0 to 1 over the duration and is eased before blending; fading
                    // from -80 to 0 dB, an eased t of 0.25 gives -60 dB.
                    var t = (elapsedTime - delay) / duration;
                    t = TweenUtil.Interpolate(t, InterpolateType.AccelDecel);
                    Volume = decibelOrigin * (1 - t) + destination * t;
                }
                else
                {
                    Volume = destination;
                    FinishUpdate();
                }
            }, FinishUpdate);
            var task = m_CompletionSource.Task;
            interruptedSource?.TrySetResult();
            return task;
        }

        public UniTask SetVolumeLevel(int volumeLevel, float duration = 0.1f, CancellationToken cancellationToken = default)
        {
            VolumeLevel = volumeLevel;
            return StartTransition(GetTargetDecibel(), duration, 0.0f, cancellationToken);
        }

        public void SetCompress(bool isCompress, float duration = 0.1f, CancellationToken cancellationToken = default)
        {
            IsCompressed = isCompress;
            // SetCompress and SetMute drop the returned task, so they return before the fade ends.
            StartTransition(GetTargetDecibel(), duration, 0.0f, cancellationToken);
        }

        public void SetMute(bool isMute, float duration = 0.1f, CancellationToken cancellationToken = default)
        {
            IsMute = isMute;
            StartTransition(GetTargetDecibel(), duration, 0.0f, cancellationToken);
        }
    }
}
