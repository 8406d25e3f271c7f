/*
 * Checks that inputtables, whether made by the factory or added as components, are registered with
 * the input facilitator only while input is enabled, and are withdrawn on disable, dispose or
 * destroy.
 */
using ObnoZo.Input;
using UnityEngine;
using Xunit;

namespace ObnoZo.Tests
{
    /// <summary>
    /// A game's inputtable component at UI level 1.
    /// </summary>
    public sealed class LevelInputtable : InputtableComponentBase
    {
        public override int UiLevel => 1;
        public override int UiBlockingLevel => 0;
    }

    public sealed class InputTests : SceneTest
    {
        [Fact]
        public void InputtablesAreRegisteredOnlyWhileEnabled()
        {
            var facilitator = new TestInputFacilitator();
            Register<IInputFacilitator>(facilitator);
            var taken = 0;
            // Each call the handler gets raises taken, which the asserts count.
            var inputtable = InputtableFactory.CreateInputtable(2, 0, (input, delta, mouseDelta) => ++taken > 0);
            Assert.Empty(facilitator.Inputtables);
            inputtable.IsInputEnabled = true;
            // Enabling twice registers once: one Decide reaches the handler one time.
            inputtable.IsInputEnabled = true;
            facilitator.Send(CommonKeyType.Decide);
            Assert.Equal(1, taken);
            inputtable.Dispose();
            Assert.Empty(facilitator.Inputtables);

            // Enabled before Awake, the component registers once it is woken.
            var gameObject = Host.Build("Input");
            var component = gameObject.AddComponent<LevelInputtable>();
            component.ProcessInput = (input, delta, mouseDelta) => ++taken > 0;
            component.IsInputEnabled = true;
            Assert.Empty(facilitator.Inputtables);
            gameObject.SetActive(true);
            facilitator.Send(CommonKeyType.Decide);
            Assert.Equal(2, taken);
            // Disabling withdraws at once; a component enabled again is withdrawn when its destroy
            // runs at the step.
            component.IsInputEnabled = false;
            Assert.Empty(facilitator.Inputtables);
            component.IsInputEnabled = true;
            Object.Destroy(gameObject);
            Host.Step();
            Assert.Empty(facilitator.Inputtables);
        }
    }
}
