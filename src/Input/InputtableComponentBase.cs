/*
 * Gives MonoBehaviours the same enable-to-register input handling. Subclasses supply the levels,
 * and the handler is set through ProcessInput.
 */
using UnityEngine;

namespace ObnoZo.Input
{
    public abstract class InputtableComponentBase : MonoBehaviourEx, IInputtableComponent
    {
        private bool m_isInputEnabled = default;
        public abstract int UiLevel { get; }
        public abstract int UiBlockingLevel { get; }

        private IInputFacilitator m_InputFacilitator;

        public bool IsInputEnabled
        {
            set
            {
                if (value == m_isInputEnabled)
                {
                    return;
                }
                
                if (value)
                {
                    m_InputFacilitator?.Register(this);
                    m_isInputEnabled = true;
                }
                else
                {
                    m_InputFacilitator?.Unregister(this);
                    m_isInputEnabled = false;
                }
            }
            get => m_isInputEnabled;
        }

        public ProcessInputDelegate ProcessInput { private get; set; }

        private void Awake()
        {
            m_InputFacilitator = ServiceLocator.Resolve<IInputFacilitator>();
            
            // Enabling before Awake only sets the flag, because the facilitator is not resolved
            // yet; Awake then performs that deferred registration.
            if (m_isInputEnabled)
            {
                m_InputFacilitator.Register(this);
            }
        }

        /// <summary>
        /// Destroying the component unregisters it, just as Dispose does.
        /// </summary>
        void OnDestroy()
        {
            IsInputEnabled = false;
        }

        public void Dispose()
        {
            IsInputEnabled = false;
        }

        public bool Input(IDeviceInput input, double deltaSeconds, double mouseDeltaSeconds)
        {
            // Returns false when no handler is set.
            return ProcessInput != null && ProcessInput(input, deltaSeconds, mouseDeltaSeconds);
        }
    }
}
