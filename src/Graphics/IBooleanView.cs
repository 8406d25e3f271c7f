/*
 * Declares a bool view and two implementations. One toggles a Behaviour's enabled flag and the
 * other toggles the GameObject's active state, and each can invert the value.
 */
using UnityEngine;

namespace ObnoZo.Graphics
{
    public interface IBooleanView
    {
        void SetValue(bool value);
    }
    
    
    public class BehaviourEnableBooleanView : MonoBehaviourEx, IBooleanView
    {
        [SerializeField] private Behaviour m_Behaviour;
        [SerializeField] private bool m_isReverse;
        
        public void SetValue(bool value)
        {
            m_Behaviour.enabled = m_isReverse ? !value : value;
        }
    }

    public class ObjectActiveBooleanView : MonoBehaviourEx, IBooleanView
    {
        [SerializeField] private bool m_isReverse;

        public void SetValue(bool value)
        {
            // The call still works while the object is inactive, so a later SetValue(true)
            // reactivates it.
            gameObject.SetActive(m_isReverse ? !value : value);
        }
    }
}
