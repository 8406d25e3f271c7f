/*
 * Uses an integer as an index into a list of Volume profiles and assigns that profile to the
 * required Volume component.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.HighDefinition;

namespace ObnoZo.Graphics
{
    [RequireComponent(typeof(Volume))]
    public class VolumeProfileSwitcherIntegerView : MonoBehaviourEx, IIntegerView
    {
        [SerializeField] private VolumeProfile[] m_Profiles;

        private Volume m_Volume;
        
        public void SetValue(int value)
        {
            if (m_Volume == null)
            {
                m_Volume = GetComponent<Volume>();
            }
            
            // value must be a valid index into m_Profiles, or the array access throws.
            m_Volume.profile = m_Profiles[value];
        }
    }
}
