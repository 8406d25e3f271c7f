/*
 * Switches a renderer's shared material to one entry of a serialized list, chosen by index.
 */
using UnityEngine;

namespace ObnoZo.Graphics
{
    public class MaterialChanger : MonoBehaviourEx
    {
        [SerializeField] private Renderer m_Renderer = default;
        [SerializeField] private Material[] m_MaterialList = default;

        public void ChangeMaterial(int index)
        {
            // Negative or past-the-end indices leave the material unchanged.
            if(index < 0 || index >= m_MaterialList.Length) return;
            
            m_Renderer.sharedMaterial = m_MaterialList[index];
        }
    }
}
