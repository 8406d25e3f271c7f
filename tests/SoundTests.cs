/*
 * Drives a sound player subclass and a mixer volume controller against a mixer with exposed
 * parameters. It checks the levels they write and how channel clips cross-fade through a fader
 * parameter. It also checks that an animation event forwards its string to the registered sound
 * player. The player's fields are written by reflection before activation so its Awake sees them,
 * and the mixer is read back after Host steps of a quarter second.
 */
using System.Collections.Generic;
using ObnoZo.Sound;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

namespace ObnoZo.Tests
{
    public sealed class SoundTests : SceneTest
    {
        /// <summary>
        /// Seconds per simulated frame. Fade durations here are multiples of it, so a 0.5 s fade
        /// spans two steps.
        /// </summary>
        const float Frame = 0.25f;
        /// <summary>
        /// Index of "Fader" in the parameter list written into m_VolumeParameterList. Every channel
        /// call passes it as the mixer parameter its fades drive.
        /// </summary>
        const int Fader = 3;

        /// <summary>A game's player: three configurable volumes and a channel fader; source "voice" is named.</summary>
        sealed class Player : SoundPlayerBase
        {
            /// <summary>
            /// Only the first three parameters, Bgm, Se and Voice, take configured levels; the
            /// fourth is left to the fader.
            /// </summary>
            protected override int ConfigurableVolumeControllerCount => 3;

            protected override void Awake()
            {
                base.Awake();
                // Maps the id to the second AudioSource on the object, so the channel source must
                // be added before the voice source.
                m_AudioSources = new Dictionary<string, AudioSource> { ["voice"] = GetComponents<AudioSource>()[1] };
            }

            public void Play(AudioClip clip, bool isLoop, float changeFadeOut = 0, float fadeIn = 0) => PlayAudioClip(0, clip, isLoop, Fader, changeFadeOut, fadeIn);
            public void Stop(float fadeOut) => StopChannel(0, Fader, fadeOut);
            public void Pause() => PauseChannel(0);
            public void Resume() => ResumeChannel(0);
            public void PlaySource(string id) => PlayAudioSource(id, true);
            public void StopSource(string id) => StopAudioSource(id);
        }

        /// <summary>
        /// Loads the Mixer asset and exposes each named parameter so GetFloat can read it.
        /// </summary>
        static AudioMixer Mixer(params string[] parameters)
        {
            var mixer = Host.Asset<AudioMixer>("Mixer");
            foreach (var parameter in parameters)
            {
                Host.Expose(mixer, parameter);
            }
            return mixer;
        }

        /// <summary>
        /// Returns the read value and ignores whether GetFloat found the parameter.
        /// </summary>
        static float Get(AudioMixer mixer, string parameter)
        {
            mixer.GetFloat(parameter, out var value);
            return value;
        }

        [Fact]
        public void PlayerSetsConfiguredLevelsAndFadesChannelsAndSources()
        {
            var parameters = new[] { "Bgm", "Se", "Voice", "Fader" };
            var mixer = Mixer(parameters);
            var gameObject = Host.Build("Sound");
            var channel = gameObject.AddComponent<AudioSource>();
            var voice = gameObject.AddComponent<AudioSource>();
            voice.clip = Host.Asset<AudioClip>("Voice");
            var player = gameObject.AddComponent<Player>();
            Host.Set(player, "m_ChannelList", new[] { channel });
            Host.Set(player, "m_AudioMixer", mixer);
            Host.Set(player, "m_VolumeParameterList", parameters);
            // Activating last lets Awake find both sources and the reflected fields.
            gameObject.SetActive(true);

            // The levels 9, 4 and 0 become 0, -23.4 and -80 dB as the assertion below expects,
            // with level 0 at the -80 floor.
            player.GetVolumeConfigCallback = index => new[] { 9, 4, 0 }[index];
            player.ReflectSoundConfig();
            Host.Step(Frame);
            Assert.Equal((0f, -23.4f, -80f), (Get(mixer, "Bgm"), System.MathF.Round(Get(mixer, "Se"), 1), Get(mixer, "Voice")));

            var first = Host.Asset<AudioClip>("First");
            // A one-second fade-in starts the fader at -80 and raises it linearly. After two 0.25
            // s steps it is halfway at -40, and after four it is 0.
            player.Play(first, true, fadeIn: 1f);
            Assert.Equal(-80f, Get(mixer, "Fader"));
            Host.Step(2, Frame);
            Assert.Equal(-40f, Get(mixer, "Fader"), 3);
            Host.Step(2, Frame);
            Assert.Equal((first, true, 0f), (channel.clip, channel.isPlaying, Get(mixer, "Fader")));

            // The same clip again only changes the loop flag; no fade runs.
            player.Play(first, false, 1f, 1f);
            Host.Step(Frame);
            Assert.Equal((false, 0f), (channel.loop, Get(mixer, "Fader")));

            // A new clip waits for the old one to fade out, then fades in.
            var second = Host.Asset<AudioClip>("Second");
            // The old clip fades to -80 over 0.5 s and reads -40 after one step. Only then is the
            // new clip assigned, and the fader starts again from -80 for its own 0.5 s fade-in.
            player.Play(second, false, 0.5f, 0.5f);
            Host.Step(Frame);
            Assert.Equal((first, -40f), (channel.clip, Get(mixer, "Fader")));
            Host.Step(Frame);
            Assert.Equal((second, true, -80f), (channel.clip, channel.isPlaying, Get(mixer, "Fader")));
            Host.Step(2, Frame);
            Assert.Equal(0f, Get(mixer, "Fader"));

            // A change asked for while the last one fades out: the later clip plays and fades in.
            var third = Host.Asset<AudioClip>("Third");
            player.Play(first, false, 0.5f, 0.5f);
            Host.Step(Frame);
            player.Play(third, false, 0.5f, 0.5f);
            Host.Step(2, Frame);
            Assert.Equal((third, true, 0f), (channel.clip, channel.isPlaying, Get(mixer, "Fader")));

            player.Pause();
            Assert.False(channel.isPlaying);
            player.Resume();
            Assert.True(channel.isPlaying);

            // The same clip asked for while it fades out to a stop plays on.
            player.Stop(0.5f);
            Host.Step(Frame);
            player.Play(third, true, 0f, 0.5f);
            // Three steps cover the 0.5 s fade-in with room to spare, and the channel never
            // stopped.
            Host.Step(3, Frame);
            Assert.Equal((true, 0f), (channel.isPlaying, Get(mixer, "Fader")));

            // With nothing else requested the stop runs to its end. The channel still plays
            // halfway through the 0.5 s fade-out, then is stopped at -80.
            player.Stop(0.5f);
            Host.Step(Frame);
            Assert.True(channel.isPlaying);
            Host.Step(Frame);
            Assert.Equal((false, -80f), (channel.isPlaying, Get(mixer, "Fader")));

            // An id absent from the source map does nothing; the mapped id plays looping.
            player.PlaySource("none");
            player.PlaySource("voice");
            Assert.Equal((true, true), (voice.isPlaying, voice.loop));
            player.StopSource("voice");
            Assert.False(voice.isPlaying);
        }

        [Fact]
        public void MuteOverridesTheLevelAndCompressLowersItDownToTheFloor()
        {
            var mixer = Mixer("Bgm");
            // Drives one exposed parameter directly, without a player. A duration of 0 applies
            // each change at once.
            var controller = new AudioMixerVolumeController(mixer, "Bgm");

            // Compression on at the default level gives -15 dB.
            controller.SetCompress(true, 0f);
            Assert.Equal(-15f, Get(mixer, "Bgm"));
            // While muted, a level change is kept but the parameter stays at -80.
            controller.SetMute(true, 0f);
            controller.SetVolumeLevel(4, 0f);
            Assert.Equal(-80f, Get(mixer, "Bgm"));
            // Unmuting applies the kept level 4 with compression: the -23.4 dB level 4 gave in the
            // first test, lowered by 15, gives -38.4.
            controller.SetMute(false, 0f);
            Assert.Equal(-38.4f, Get(mixer, "Bgm"), 1);
            // Level 0 stays at -80 rather than going 15 lower, so compression stops at the floor.
            controller.SetVolumeLevel(0, 0f);
            Assert.Equal(-80f, Get(mixer, "Bgm"));
        }

        [Fact]
        public void PlaySeEventHandsTheIdToTheSoundPlayer()
        {
            // The fake records each call as a tag, so the assertion expects "se:" followed by the
            // event's string parameter.
            var sounds = new TestSoundPlayer();
            Register<ISoundPlayer>(sounds);
            var animator = Make<Animator>();
            animator.gameObject.AddComponent<PlaySeEvent>();
            var clip = Host.Asset<AnimationClip>("Jump");
            clip.AddEvent(new AnimationEvent { functionName = "PlaySe", stringParameter = "jump" });

            // Fires the clip's events on the animator; PlaySeEvent on the same object receives the
            // PlaySe call.
            Host.FireEvents(animator, clip);

            Assert.Equal(new[] { "se:jump" }, sounds.Played);
        }
    }
}
