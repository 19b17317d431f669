// Stand-in for Unity's Input System: PlayerInput and its named actions. Unity is the host and is not
// rebuilt here: there are no devices, so the example sets values and presses and releases buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Enables its actions with the component and disables them with it, as Unity does with the
    /// default map.
    /// </summary>
    public class PlayerInput : MonoBehaviour
    {
        public InputActionAsset actions;

        private void OnEnable() => actions.Enable();
        private void OnDisable() => actions.Disable();
    }

    public class InputActionAsset
    {
        private readonly Dictionary<string, InputAction> actions = new();

        public InputActionAsset(params string[] actionNames)
        {
            foreach (string actionName in actionNames) actions[actionName] = new InputAction();
        }

        public void Enable()
        {
            foreach (InputAction action in actions.Values) action.Enable();
        }

        public void Disable()
        {
            foreach (InputAction action in actions.Values) action.Disable();
        }

        public InputAction this[string actionNameOrId] =>
            actions.TryGetValue(actionNameOrId, out InputAction action) ? action : throw new KeyNotFoundException($"Cannot find action '{actionNameOrId}'");
    }

    /// <summary>
    /// Starts enabled, like the actions of PlayerInput's default map; performed and canceled are
    /// raised only while enabled. A disabled action reads its default value.
    /// </summary>
    public class InputAction
    {
        private object value;

        public bool enabled { get; private set; } = true;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable() => enabled = true;
        public void Disable()
        {
            enabled = false;
            value = null;
        }
        public T ReadValue<T>() where T : struct => value is T read ? read : default;

        public void SetValue(object newValue) => value = newValue;

        public void Press()
        {
            if (enabled) Raise(performed);
        }

        public void Release()
        {
            if (enabled) Raise(canceled);
        }

        // Unity logs a callback's exception and goes on with the other callbacks.
        private static void Raise(Action<CallbackContext> callbacks)
        {
            foreach (Delegate callback in callbacks?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                try
                {
                    ((Action<CallbackContext>)callback)(new CallbackContext());
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
            }
        }

        public struct CallbackContext { }
    }
}
