// Stand-in for the Unity engine, not Unity: the members that the scripts in src/ call, written from those calls,
// and the plain engine behaviour that they rely on (messages by name, scenes, one frame). Physics is in Physics2D.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    public static implicit operator bool(Object obj) => obj is not null;
}

public sealed class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public Transform transform = new Transform();
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        Engine.objects.Add(this);
    }

    public bool activeSelf { get; private set; } = true;

    public void SetActive(bool value)
    {
        if (activeSelf == value)
            return;

        activeSelf = value;
        foreach (Behaviour behaviour in components.OfType<Behaviour>().ToList())
        {
            if (!behaviour.awoken)
                Engine.Wake(behaviour);
            else if (behaviour.enabled)
                Engine.Send(behaviour, value ? "OnEnable" : "OnDisable");
        }
    }

    // What RequireComponent names comes first.
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    private Component AddComponent(Type type)
    {
        foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
        {
            if (!components.Any(required.type.IsInstanceOfType))
                AddComponent(required.type);
        }

        var component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        if (component is Behaviour behaviour)
            Engine.Wake(behaviour);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);

    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
    internal bool awoken, started;
    public bool isActiveAndEnabled => enabled && gameObject.activeSelf;
}

public class MonoBehaviour : Behaviour { }

public class Transform
{
    public Vector3 position;
    public Vector3 localScale = new Vector3(1, 1, 1);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 zero => new Vector2(0, 0);
    public static Vector2 down => new Vector2(0, -1);

    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

    // A critically damped spring towards target, solved exactly over one Time.deltaTime; currentVelocity carries
    // its speed from call to call.
    public static Vector2 SmoothDamp(Vector2 current, Vector2 target, ref Vector2 currentVelocity, float smoothTime) =>
        new Vector2(Damp(current.x, target.x, ref currentVelocity.x, 2f / smoothTime), Damp(current.y, target.y, ref currentVelocity.y, 2f / smoothTime));

    private static float Damp(float current, float target, ref float velocity, float omega)
    {
        float dt = Time.deltaTime, offset = current - target, slope = velocity + omega * offset;
        float decay = (float)Math.Exp(-omega * dt);
        velocity = (velocity - omega * slope * dt) * decay;
        return target + (offset + slope * dt) * decay;
    }
}

public static class Mathf
{
    public static int FloorToInt(float f) => (int)Math.Floor(f);

    public static float Max(float a, float b) => Math.Max(a, b);
}

public static class Time
{
    public static float timeScale = 1f;

    // One fixed step of 0.02 s, scaled.
    public static float deltaTime => 0.02f * timeScale;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static event Action quitting;

    public static void Quit() => quitting?.Invoke();
}

public struct LayerMask
{
    // Stands for the project's layer settings: a name not yet known takes the next layer.
    private static readonly List<string> layerNames = new List<string> { "Default" };

    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;

    public static implicit operator LayerMask(int value) => new LayerMask { value = value };

    public static int NameToLayer(string layerName)
    {
        if (!layerNames.Contains(layerName))
            layerNames.Add(layerName);
        return layerNames.IndexOf(layerName);
    }

    public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, layerName) => mask | 1 << NameToLayer(layerName));
}

public class Sprite : Object { }

public class SpriteRenderer : Component
{
    public Sprite sprite;
}

public class RuntimeAnimatorController : Object { }

// No animation is drawn: Play has nothing to show.
public class Animator : Behaviour
{
    public RuntimeAnimatorController runtimeAnimatorController;

    public void Play(string stateName) { }
}

public class SerializeField : Attribute { }

public class SpaceAttribute(float height) : Attribute { }

public class TooltipAttribute(string tooltip) : Attribute { }

public class RangeAttribute(float min, float max) : Attribute { }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent(Type requiredComponent) : Attribute
{
    internal readonly Type type = requiredComponent;
}

// The host's side, which no script calls: the scenes in the build, the code that builds a scene's objects, one frame.
public static class Engine
{
    public static string[] scenes = { };
    public static Action<string> buildScene;
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static int activeScene = -1, pendingScene = -1;
    private static bool loading;

    // FixedUpdate and the physics step (both skipped while time is stopped), Update, then a scene load asked for.
    public static void Step()
    {
        if (Time.timeScale > 0)
        {
            Call("FixedUpdate");
            Physics2D.Simulate();
        }

        Call("Update");
        if (pendingScene >= 0)
            Load();
    }

    // Drops the old scene's objects, builds the new one's, and only then wakes them.
    private static void Load()
    {
        foreach (GameObject obj in objects.ToList())
            obj.SetActive(false);
        objects.Clear();
        (activeScene, pendingScene) = (pendingScene, -1);
        loading = true;
        buildScene(scenes[activeScene]);
        loading = false;
        foreach (Behaviour behaviour in Components<Behaviour>(objects))
            Wake(behaviour);
    }

    internal static List<T> Components<T>(IEnumerable<GameObject> objs) => objs.SelectMany(o => o.components).OfType<T>().ToList();

    private static void Call(string message)
    {
        foreach (MonoBehaviour behaviour in Components<MonoBehaviour>(objects).Where(b => b.awoken && b.isActiveAndEnabled))
        {
            if (!behaviour.started)
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            Send(behaviour, message);
        }
    }

    // Awake, then OnEnable, once the object is active and no scene is being built.
    internal static void Wake(Behaviour behaviour)
    {
        if (loading || behaviour.awoken || !behaviour.gameObject.activeSelf)
            return;

        behaviour.awoken = true;
        Send(behaviour, "Awake");
        if (behaviour.enabled)
            Send(behaviour, "OnEnable");
    }

    internal static void Send(Behaviour behaviour, string message, params object[] args) =>
        behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
}
