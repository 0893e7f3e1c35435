// Stand-in for Unity's Input System package, not the package: a PlayerInput holding an asset of named actions read
// from a Unity .inputactions file, whose callbacks the host fires with Press and Release, standing for a key.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.InputSystem;

public class PlayerInput : Behaviour
{
    public InputActionAsset actions;
}

public class InputActionAsset
{
    private readonly Dictionary<string, InputAction> actions = new Dictionary<string, InputAction>();

    public InputAction this[string actionName] => actions[actionName];

    // Reads the names of the actions of every map.
    public static InputActionAsset FromJson(string json)
    {
        var asset = new InputActionAsset();
        foreach (JsonElement map in JsonDocument.Parse(json).RootElement.GetProperty("maps").EnumerateArray())
        {
            foreach (JsonElement action in map.GetProperty("actions").EnumerateArray())
                asset.actions[action.GetProperty("name").GetString()] = new InputAction();
        }
        return asset;
    }
}

public class InputAction
{
    public event Action<CallbackContext> started, performed, canceled;

    // Host only: the key goes down with the value it reads (a Vector2 for a stick, 1f for a button).
    public void Press(object value)
    {
        started?.Invoke(new CallbackContext { value = value });
        performed?.Invoke(new CallbackContext { value = value, performed = true });
    }

    // Host only: the key goes up, reading zero.
    public void Release() => canceled?.Invoke(new CallbackContext { canceled = true });

    public struct CallbackContext
    {
        internal object value;

        public bool performed { get; internal init; }

        public bool canceled { get; internal init; }

        public T ReadValue<T>() where T : struct => value is T read ? read : default;

        public bool ReadValueAsButton() => ReadValue<float>() >= 0.5f;
    }
}
