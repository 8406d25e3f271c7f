/*
 * Declares an integer view and two implementations that use the value as an index, either into a
 * colour table or into a list of objects.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ObnoZo.Graphics
{
    public interface IIntegerView
    {
        void SetValue(int value);
    }
    
    
    [RequireComponent(typeof(Graphic))]
    public class ColorSwitcherIntegerView : MonoBehaviourEx, IIntegerView
    {
        [SerializeField] private Color[] m_Colors;
        private Graphic m_Graphic;
        
        public void SetValue(int value)
        {
            if (m_Graphic == null)
            {
                m_Graphic = GetComponent<Graphic>();
            }
            
            // value must be a valid index into m_Colors, or the array access throws.
            m_Graphic.color = m_Colors[value];
        }
    }


    public class ObjectSwitcherIntegerView : MonoBehaviourEx, IIntegerView
    {
        [SerializeField] private GameObject[] m_Objects;

        public void SetValue(int value)
        {
            // Only the object at index value stays active, and an out-of-range value deactivates
            // all of them.
            for (var i = 0; i < m_Objects.Length; i++)
            {
                m_Objects[i].SetActive(i == value);
            }
        }
    }
}
