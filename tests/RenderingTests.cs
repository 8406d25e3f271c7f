/*
 * Checks three graphics components. MaterialChanger picks a renderer's shared material by index
 * from a list. PostProcessController exposes the bloom and vignette intensities of a volume's
 * profile as a ServiceLocator service and unregisters when destroyed. FontLocalizer swaps a
 * TextMeshPro font and material when the message manager's language changes.
 */
using ObnoZo.Graphics;
using ObnoZo.Graphics.Font;
using ObnoZo.Graphics.PostProcess;
using ObnoZo.Message;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.HighDefinition;
using Xunit;

namespace ObnoZo.Tests
{
    public sealed class RenderingTests : SceneTest
    {
        [Fact]
        public void MaterialChangerSetsTheSharedMaterialAndIgnoresABadIndex()
        {
            var renderer = new GameObject("Mesh").AddComponent<Renderer>();
            var materials = new[] { Host.Asset<Material>("a"), Host.Asset<Material>("b") };
            var changer = Make<MaterialChanger>(null, null, false, ("m_Renderer", renderer), ("m_MaterialList", materials));

            changer.ChangeMaterial(1);
            Assert.Same(materials[1], renderer.sharedMaterial);
            // Indices 2 and -1 fall outside the two-material list, and the renderer keeps material
            // "b".
            changer.ChangeMaterial(2);
            changer.ChangeMaterial(-1);
            Assert.Same(materials[1], renderer.sharedMaterial);
        }

        [Fact]
        public void PostProcessControllerReadsAndWritesBloomAndVignette()
        {
            var profile = Host.Asset<VolumeProfile>();
            // The effects are added to the profile before the volume uses it, so the controller
            // finds both through the volume.
            var bloom = Host.AddVolumeComponent<Bloom>(profile);
            var vignette = Host.AddVolumeComponent<Vignette>(profile);
            var volume = new GameObject("Volume").AddComponent<Volume>();
            volume.profile = profile;
            var controller = Make<PostProcessController>(null, null, false, ("m_Volume", volume));
            var service = ServiceLocator.Resolve<IPostProcessController>();
            Assert.Same(controller, service);

            // Reads and writes go straight to the profile's components: a value set directly on
            // the vignette is read back through the service.
            service.BloomIntensity = 0.7f;
            vignette.intensity.value = 0.3f;
            Assert.Equal(0.7f, bloom.intensity.value);
            Assert.Equal(0.3f, service.VignetteIntensity);
            service.VignetteIntensity = 0.1f;
            Assert.Equal(0.1f, vignette.intensity.value);

            // After the destroy takes effect one step later, the service no longer resolves.
            Object.Destroy(controller.gameObject);
            Host.Step();
            Assert.Null(ServiceLocator.Resolve<IPostProcessController>());
        }

        [Fact]
        public void FontLocalizerFollowsTheLanguage()
        {
            var messages = new TestMessageManager();
            Register<IMessageManager>(messages);
            var text = new GameObject("Label").AddComponent<TextMeshProUGUI>();
            var fonts = new[] { Host.Asset<TMP_FontAsset>("ja"), Host.Asset<TMP_FontAsset>("en") };
            var materials = new[] { Host.Asset<Material>("ja"), Host.Asset<Material>("en") };
            // Index 0 is used for the manager's starting language, Japanese, and index 1 for
            // English; the first pair is applied on creation.
            Make<FontLocalizer>(null, null, false, ("m_Text", text), ("m_Fonts", fonts), ("m_Materials", materials));
            Assert.Equal((fonts[0], materials[0]), (text.font, text.fontSharedMaterial));

            messages.LanguageProperty.Value = LanguageCode.English;
            Assert.Equal((fonts[1], materials[1]), (text.font, text.fontSharedMaterial));
        }
    }
}
