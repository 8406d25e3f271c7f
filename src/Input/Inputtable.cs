/*
 * Creates input receivers that forward device input to a delegate and register with the input
 * facilitator resolved from ServiceLocator. A receiver starts disabled. Turning IsInputEnabled on
 * registers it, and turning it off or disposing it unregisters it, so registration follows the
 * flag.
 */
namespace ObnoZo.Input
{
    public static class InputtableFactory
    {
        public static IControllableInputtable CreateInputtable(int uiLevel, int uiBlockingLevel, ProcessInputDelegate processInput)
        {
            return new Inputtable(uiLevel, uiBlockingLevel, processInput);
        }
    }

    internal sealed class Inputtable : IControllableInputtable
    {
        public int UiLevel { get; }
        public int UiBlockingLevel { get; }

        private bool m_isInputEnabled = default;
        private readonly ProcessInputDelegate m_ProcessInput = default;
        private IInputFacilitator m_InputFacilitator;

        public bool IsInputEnabled
        {
            set
            {
                // Setting the current value again does nothing, so through this setter Register
                // and Unregister never run twice in a row.
                if (value == m_isInputEnabled)
                {
                    return;
                }

                if (value)
                {
                    // When no facilitator was resolved, only the flag changes.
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

        public Inputtable(int uiLevel, int uiBlockingLevel, ProcessInputDelegate processInput)
        {
            UiLevel = uiLevel;
            UiBlockingLevel = uiBlockingLevel;
            m_ProcessInput = processInput;
            m_InputFacilitator = ServiceLocator.Resolve<IInputFacilitator>();
        }

        public void Dispose()
        {
            IsInputEnabled = false;
        }

        public bool Input(IDeviceInput input, double deltaSeconds, double mouseDeltaSeconds)
        {
            // Returns false when no delegate was given; otherwise returns the delegate's result.
            return m_ProcessInput != null && m_ProcessInput(input, deltaSeconds, mouseDeltaSeconds);
        }
    }
}
