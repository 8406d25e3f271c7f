/*
 * Plays and stops audio on fixed channels and on id-keyed sources, fading through mixer parameters
 * that each have an AudioMixerVolumeController. A stop fades out first and only then stops the
 * source. While that fade runs, the source sits in m_StoppingSources; any play of it removes the
 * entry, so the pending stop leaves it playing. Fader indices passed to the play and stop calls
 * select a controller, and -1 means no fade. The player survives scene loads.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using System.Threading;

namespace ObnoZo.Sound
{
    public abstract class SoundPlayerBase : MonoBehaviourEx
    {
        [SerializeField] private AudioSource[] m_ChannelList = default;
        [SerializeField] private AudioMixer m_AudioMixer = default;
        [SerializeField] private string[] m_VolumeParameterList = default;

        /// <summary>
        /// Holds one controller per entry of m_VolumeParameterList, at the same index; the first
        /// ConfigurableVolumeControllerCount controllers take their levels from ReflectSoundConfig.
        /// </summary>
        private AudioMixerVolumeController[] m_VolumeControllerList = default;

        /// <summary>
        /// PlayAudioSource and StopAudioSource ignore ids missing from this map.
        /// </summary>
        protected Dictionary<string, AudioSource> m_AudioSources = default;

        /// <summary>
        /// Sources whose stop waits for its fade-out. A play in the meantime takes the source out,
        /// so the pending stop leaves it playing.
        /// </summary>
        private readonly HashSet<AudioSource> m_StoppingSources = new HashSet<AudioSource>();

        protected abstract int ConfigurableVolumeControllerCount { get; }

        public GetVolumeConfigCallback GetVolumeConfigCallback { get; set; }

        protected virtual void Awake()
        {
            DontDestroyOnLoad(this);
            m_VolumeControllerList = new AudioMixerVolumeController[m_VolumeParameterList.Length];
            for (int i = 0; i < m_VolumeParameterList.Length; ++i)
            {
                m_VolumeControllerList[i] = new AudioMixerVolumeController(m_AudioMixer, m_VolumeParameterList[i]);
            }
        }

        protected void PlayAudioClip(int channel, AudioClip audioClip, bool isLoop, int faderVolumeParameterIndex = -1,
                                     float changeFadeOutDuration = 0.0f, float fadeInDuration = 0.0f)
        {
            var source = m_ChannelList[channel];

            // If the same clip is already playing and not being stopped, only the loop flag
            // changes. Playback is not restarted and no fade runs.
            if (source.isPlaying && source.clip == audioClip && m_StoppingSources.Remove(source) == false)
            {
                source.loop = isLoop;
                return;
            }

            // A playing source first fades out over changeFadeOutDuration; if the player is
            // destroyed meanwhile, the new clip never starts.
            async UniTaskVoid playThenFadeIn(CancellationToken token)
            {
                if (source.isPlaying)
                {
                    await StartFadeOut(faderVolumeParameterIndex, changeFadeOutDuration, token);
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                source.clip = audioClip;
                source.loop = isLoop;
                source.Play();
                StartFadeIn(faderVolumeParameterIndex, fadeInDuration).Forget();
            }

            // Tied to the player's destroy token, so pending fades end with the player.
            playThenFadeIn(CancellationTokenOnDestroy).Forget();
        }

        protected void PlayAudioSource(string audioSourceId, bool isLoop,
                                     int faderVolumeParameterIndex = -1, float fadeInDuration = 0.0f)
        {
            if (m_AudioSources.ContainsKey(audioSourceId) == false)
            {
                return;
            }

            var source = m_AudioSources[audioSourceId];
            m_StoppingSources.Remove(source);
            source.loop = isLoop;
            source.Play();

            StartFadeIn(faderVolumeParameterIndex, fadeInDuration).Forget();
        }

        private UniTask StartFadeIn(int faderVolumeParameterIndex, float fadeInDuration)
        {
            if (faderVolumeParameterIndex >= 0)
            {
                if (fadeInDuration > 0.0f)
                {
                    // Snaps the fader to level 0 (-80 dB) at once, which also interrupts any
                    // running fade, then tweens it to level 9 (0 dB) over the duration.
                    m_VolumeControllerList[faderVolumeParameterIndex].SetVolumeLevel(0, 0.0f).Forget();
                    return m_VolumeControllerList[faderVolumeParameterIndex].SetVolumeLevel(CommonSoundConst.VolumeLevelMax, fadeInDuration);
                }
                else
                {
                    // Without a duration the fader jumps straight to full level.
                    return m_VolumeControllerList[faderVolumeParameterIndex].SetVolumeLevel(CommonSoundConst.VolumeLevelMax, 0.0f);
                }
            }
            else
            {
                // A negative index means no fader, so an already-completed task is returned.
                return UniTask.CompletedTask;
            }
        }

        protected void StopChannel(int channel, int faderVolumeParameterIndex = -1,
                                   float fadeOutDuration = 0.0f)
        {
            var source = m_ChannelList[channel];
            // A source that is not playing is left alone and is not marked as stopping.
            if (source.isPlaying)
            {
                async UniTaskVoid fadeThenStop(CancellationToken token)
                {
                    await StartFadeOut(faderVolumeParameterIndex, fadeOutDuration, token);
                    // The fade task completes normally even on cancellation, so the token is
                    // checked here. A source that a play took out of the set during the fade is
                    // not stopped.
                    if (token.IsCancellationRequested || m_StoppingSources.Remove(source) == false)
                    {
                        return;
                    }
                    source.Stop();
                }

                // The source is added before the fade starts, so a play during the fade can remove
                // it.
                m_StoppingSources.Add(source);
                fadeThenStop(CancellationTokenOnDestroy).Forget();
            }
        }

        protected void StopAudioSource(string audioSourceId,
                                   int faderVolumeParameterIndex = -1, float fadeOutDuration = 0.0f)
        {
            if (m_AudioSources.ContainsKey(audioSourceId) == false)
            {
                return;
            }

            // Follows the same fade-then-stop flow as StopChannel, for an id-keyed source.
            var source = m_AudioSources[audioSourceId];
            if (source.isPlaying)
            {
                async UniTaskVoid fadeThenStop(CancellationToken token)
                {
                    await StartFadeOut(faderVolumeParameterIndex, fadeOutDuration, token);
                    if (token.IsCancellationRequested || m_StoppingSources.Remove(source) == false)
                    {
                        return;
                    }
                    source.Stop();
                }

                m_StoppingSources.Add(source);
                fadeThenStop(CancellationTokenOnDestroy).Forget();
            }
        }

        private UniTask StartFadeOut(int faderVolumeParameterIndex, float fadeOutDuration, CancellationToken cancellationToken)
        {
            if (faderVolumeParameterIndex >= 0)
            {
                // A zero or negative duration becomes an instant drop to level 0 (-80 dB).
                if (fadeOutDuration > 0.0f)
                {
                    return m_VolumeControllerList[faderVolumeParameterIndex].SetVolumeLevel(0, fadeOutDuration, cancellationToken);
                }
                else
                {
                    return m_VolumeControllerList[faderVolumeParameterIndex].SetVolumeLevel(0, 0.0f, cancellationToken);
                }
            }
            else
            {
                return UniTask.CompletedTask;
            }
        }

        public void ReflectSoundConfig()
        {
            // Requires GetVolumeConfigCallback to be set. Each configurable controller moves to
            // its callback level over 0.1 s; controllers past the count are left alone.
            for (int i = 0; i < ConfigurableVolumeControllerCount; ++i)
            {
                m_VolumeControllerList[i].SetVolumeLevel(GetVolumeConfigCallback(i), 0.1f);
            }
        }

        protected void PauseChannel(int channel)
        {
            // Pause keeps the playback position for ResumeChannel and does not touch
            // m_StoppingSources.
            m_ChannelList[channel].Pause();
        }

        protected void ResumeChannel(int channel)
        {
            m_ChannelList[channel].UnPause();
        }
    }

    public static class CommonSoundConst
    {
        /// <summary>
        /// Top of the 0 to 9 volume level scale; AudioMixerVolumeController maps level 9 to 0 dB.
        /// </summary>
        public static int VolumeLevelMax => 9;
    }
}
