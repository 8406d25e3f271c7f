using UnityEngine;
using UnityEngine.UI;

namespace ObnoZo.Graphics
{
    /// <summary>
    /// A view that displays a single float value.
    /// </summary>
    public interface IFloatView
    {
        void SetValue(float value);
    }
}
