// Stand-in for Unity's Input System: PlayerInput and its named actions. Unity is the host and is not
// rebuilt here: there are no devices, so the example sets values and presses and releases buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class PlayerInput : MonoBehaviour
    {
        public InputActionAsset actions;
    }

    public class InputActionAsset
    {
        private readonly Dictionary<string, InputAction> actions = new();

        public InputActionAsset(params string[] actionNames)
        {
            foreach (string actionName in actionNames) actions[actionName] = new InputAction();
        }

        public InputAction this[string actionNameOrId] =>
            actions.TryGetValue(actionNameOrId, out InputAction action) ? action : throw new KeyNotFoundException($"Cannot find action '{actionNameOrId}'");
    }

    /// <summary>
    /// Starts enabled, like the actions of PlayerInput's default map; performed and canceled are
    /// raised only while enabled.
    /// </summary>
    public class InputAction
    {
        private object value;

        public bool enabled { get; private set; } = true;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;
        public T ReadValue<T>() where T : struct => value is T read ? read : default;

        public void SetValue(object newValue) => value = newValue;

        public void Press()
        {
            if (enabled) performed?.Invoke(new CallbackContext());
        }

        public void Release()
        {
            if (enabled) canceled?.Invoke(new CallbackContext());
        }

        public struct CallbackContext { }
    }
}
