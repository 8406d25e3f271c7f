/*
 * Plays a sound effect by id through the ISoundPlayer service, resolved on first use and kept
 * afterwards.
 */
using UnityEngine;

namespace ObnoZo.Sound
{
    internal class PlaySeEvent : MonoBehaviourEx
    {
        private ISoundPlayer _soundPlayer = default;

        public void PlaySe(string id)
        {
            if (_soundPlayer == null) _soundPlayer = ServiceLocator.Resolve<ISoundPlayer>();
            _soundPlayer.PlaySe(id);
        }
    }
}
