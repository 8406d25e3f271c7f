/*
 * Declares the contract that float-driven views such as the fill and text adapters implement.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObnoZo.Graphics
{
    public interface IFloatView
    {
        void SetValue(float value);
    }
}
