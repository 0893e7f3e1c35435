// Stand-ins for the Unity packages that the scripts import, not the packages: TextMeshPro's text, Visual Scripting's
// GameObject() extension, and namespaces that the scripts only import, each made to exist by an empty type.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}

namespace Unity.VisualScripting
{
    public static class UnityObjectExtensions
    {
        // The component's GameObject; null for null.
        public static UnityEngine.GameObject GameObject(this UnityEngine.Object obj) => (obj as UnityEngine.Component)?.gameObject;
    }
}

namespace Unity.VisualScripting.Dependencies.NCalc
{
    internal class Empty { }
}

namespace UnityEngine.UI
{
    internal class Empty { }
}

namespace UnityEngine.Rendering
{
    internal class Empty { }
}

namespace UnityEngine.InputSystem.XR
{
    internal class Empty { }
}
