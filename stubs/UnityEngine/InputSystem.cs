// Stand-in for the Unity engine's input system (UnityEngine.InputSystem): actions whose device side
// is the start, which feeds the pointer position and the click.
using System;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        private bool enabled;
        private object value;

        public struct CallbackContext
        {
        }

        public event Action<CallbackContext> performed;

        public void Enable() => enabled = true;

        public TValue ReadValue<TValue>() where TValue : struct => enabled && value is TValue v ? v : default;

        // Stand-in: the bound device gives the action this value and performs it.
        public void Perform(object value)
        {
            this.value = value;
            try
            {
                if (enabled)
                {
                    performed?.Invoke(new CallbackContext());
                }
            }
            catch (Exception e)
            {
                // As in the engine, a callback that throws is logged.
                Debug.LogException(e);
            }
        }
    }

    public class InputActionReference : Object
    {
        public InputAction action { get; private set; }

        public static InputActionReference Create(InputAction action) => new InputActionReference { action = action };
    }
}
