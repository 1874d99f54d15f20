// Stand-in for Unity's UI, TextMeshPro and the Input System: they keep the values that the
// scripts and the start set, and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Material material { get; set; }
        public virtual Material materialForRendering => material;
    }

    public class Scrollbar : MonoBehaviour
    {
        public float value;
        public void SetValueWithoutNotify(float input) => value = input;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
        public void SetIsOnWithoutNotify(bool value) => isOn = value;
    }
}

namespace UnityEngine
{
    public class RectTransform : Component
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 sizeDelta, anchoredPosition;
        public Vector3 position => transform.position;
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) sizeDelta.x = size;
            else sizeDelta.y = size;
        }
    }
}

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, Bottom }

    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
        public TextAlignmentOptions alignment;
    }
}

namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        public static InputActionAsset actions = new InputActionAsset();
    }

    public class InputActionAsset
    {
        readonly Dictionary<string, InputAction> actions = new Dictionary<string, InputAction>();
        public InputAction FindAction(string name) =>
            actions.TryGetValue(name, out InputAction a) ? a : actions[name] = new InputAction();
    }

    /// <summary>The start performs an action once, or sets its value until set again.</summary>
    public class InputAction
    {
        public struct CallbackContext { }
        public event Action<CallbackContext> performed;
        Vector2 value;

        /// <summary>Calls each listener; as in Unity, one that throws is logged and the rest go on.</summary>
        public void Perform()
        {
            foreach (Action<CallbackContext> listener in performed?.GetInvocationList() ?? new Delegate[0])
            {
                try { listener(new CallbackContext()); }
                catch (Exception e)
                {
                    UnityStub.Engine.Errors.Add(e);
                    Debug.LogError(e);
                }
            }
        }
        public void SetValue(Vector2 v) => value = v;

        public T ReadValue<T>() => typeof(T) == typeof(float) ? (T)(object)value.x : (T)(object)value;
    }
}
