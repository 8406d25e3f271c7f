/*
 * Exposes the bloom and vignette intensity of one HDRP Volume profile through
 * IPostProcessController. The component registers itself with the ServiceLocator, and the
 * registration is undone when this object is destroyed.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.HighDefinition;

namespace ObnoZo.Graphics.PostProcess
{
    internal sealed class PostProcessController : MonoBehaviourEx, IPostProcessController
    {
        [SerializeField] private Volume m_Volume;

        private Bloom Bloom
        {
            get
            {
                // The override is looked up on first access. If the profile lacks it, TryGet
                // leaves the field null and the lookup repeats on the next access.
                if (_bloom == null)
                {
                    m_Volume.profile.TryGet(out _bloom);
                }

                return _bloom;
            }
        }

        private Bloom _bloom;

        public float BloomIntensity
        {
            get => Bloom.intensity.value;
            set => Bloom.intensity.value = value;
        }

        private Vignette Vignette
        {
            get
            {
                if (_vignette == null)
                {
                    m_Volume.profile.TryGet(out _vignette);
                }

                return _vignette;
            }
        }

        private Vignette _vignette;

        public float VignetteIntensity
        {
            get => Vignette.intensity.value;
            set => Vignette.intensity.value = value;
        }

        private void Awake()
        {
            ServiceLocator.Register<IPostProcessController>(this).AddTo(this);
        }
    }
}
