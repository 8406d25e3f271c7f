// Stand-in for Unity's UI packages (UnityEngine.UI, TextMeshPro, EventSystems) and the render
// pipeline's Volume (UnityEngine.Rendering, .HighDefinition): the members the project calls. Text is
// measured from its characters at the font size, half an em wide and 1.2 em high a line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public float preferredWidth => TMPro.TextMeasure.Width(text, fontSize);
        public float preferredHeight => TMPro.TextMeasure.Height(text, fontSize);
    }
}

namespace TMPro
{
    using UnityEngine;

    public sealed class TMP_FontAsset : Object
    {
    }

    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";
        public float fontSize { get; set; } = 36f;
        public TMP_FontAsset font { get; set; }
        public Material fontSharedMaterial { get; set; }
        public float preferredWidth => TextMeasure.Width(text, fontSize);
        public float preferredHeight => TextMeasure.Height(text, fontSize);
    }

    internal static class TextMeasure
    {
        static string[] Lines(string text) => (text ?? "").Split('\n');

        public static float Width(string text, float fontSize) => Lines(text).Max(line => line.Length) * fontSize * 0.5f;

        public static float Height(string text, float fontSize) => Lines(text).Length * fontSize * 1.2f;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}

namespace UnityEngine.Rendering
{
    public class VolumeParameter<T>
    {
        public T value { get; set; }
    }

    /// <summary>
    /// Unlike Unity's ClampedFloatParameter, which takes a minimum and maximum in its constructor
    /// and clamps each value set, this stub has neither and stores any float as given.
    /// </summary>
    public sealed class ClampedFloatParameter : VolumeParameter<float>
    {
    }

    public abstract class VolumeComponent : ScriptableObject
    {
    }

    public sealed class VolumeProfile : ScriptableObject
    {
        internal readonly List<VolumeComponent> m_Components = new();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = m_Components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public sealed class Volume : Behaviour
    {
        public VolumeProfile profile { get; set; }
    }
}

namespace UnityEngine.Rendering.HighDefinition
{
    public sealed class Bloom : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter();
    }

    public sealed class Vignette : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter();
    }
}
