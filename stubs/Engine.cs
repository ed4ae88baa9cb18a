// A plain stand-in for the Unity engine: the scene, its objects and behaviours, the frame loop,
// values, input that the host sets, the camera, bodies, colliders and saved values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

// The host's side.
public static class Engine
{
    public static readonly List<(string path, Action build)> buildSettings = new();
    public static readonly List<GameObject> objects = new();
    public static int activeScene;
    internal static double time;
    internal static int sceneToLoad = -1;
    internal static readonly List<(Object obj, double at)> destroys = new();
    static readonly List<(MonoBehaviour owner, IEnumerator body, double at)> routines = new();

    // Kept out of the scene; only Instantiate copies it.
    public static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        objects.Remove(prefab);
        return prefab;
    }

    public static void Load(int index)
    {
        sceneToLoad = -1;
        objects.ToList().ForEach(o => o.Kill());
        activeScene = index;
        buildSettings[index].build();
    }

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        time += deltaTime;
        foreach (MonoBehaviour b in Components<MonoBehaviour>().Where(b => !b.started))
        {
            b.started = true;
            b.Send("Start");
        }
        // Physics before Update, as in Unity.
        foreach (Rigidbody2D body in Components<Rigidbody2D>())
            body.transform.position += body.velocity * deltaTime;
        // Touching circles send OnTriggerEnter2D to both, each frame they touch.
        List<Collider2D> colliders = Components<Collider2D>();
        foreach (Collider2D a in colliders)
            foreach (Collider2D b in colliders.Where(b => b != a && Touch(a, b)))
                a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Send("OnTriggerEnter2D", b));
        Components<MonoBehaviour>().Where(b => b.started).ToList().ForEach(b => b.Send("Update"));
        routines.RemoveAll(r => r.owner == null);
        foreach (var r in routines.Where(r => r.at <= time).ToList())
        {
            routines.Remove(r);
            Run(r.owner, r.body);
        }
        foreach (var d in destroys.Where(d => d.at <= time).ToList())
        {
            destroys.Remove(d);
            d.obj.Kill();
        }
        if (sceneToLoad >= 0)
            Load(sceneToLoad);
    }

    static bool Touch(Collider2D a, Collider2D b)
    {
        Vector3 p = a.transform.position, q = b.transform.position;
        float r = a.radius + b.radius;
        return (p.x - q.x) * (p.x - q.x) + (p.y - q.y) * (p.y - q.y) <= r * r;
    }

    // Runs a routine to its next yield and keeps it until its wait has passed.
    internal static void Run(MonoBehaviour owner, IEnumerator body)
    {
        // Each yield must be a WaitForSeconds. "yield return null", which Unity treats as a
        // one-frame wait, throws here when seconds is read.
        if (body.MoveNext())
            routines.Add((owner, body, time + ((WaitForSeconds)body.Current).seconds));
    }

    static List<T> Components<T>() => objects.ToList().SelectMany(o => o.components.OfType<T>()).ToList();
}

public class Object
{
    public string name;
    internal bool destroyed;

    // As in Unity, a destroyed object equals null.
    static Object Live(Object o) => o is null || o.destroyed ? null : o;
    public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
    public static bool operator !=(Object a, Object b) => !(a == b);

    internal virtual void Kill() => destroyed = true;

    /// <summary>
    /// Destroying a component only flags it: it stays in its object's list and still gets Update
    /// and trigger messages, whereas Unity removes it and stops calling it.
    /// </summary>
    public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((obj, Engine.time + t));

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name) { tag = original.tag };
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        foreach (Component c in original.components.Where(c => c is not Transform))
            copy.Add((Component)c.MemberwiseClone(), true);
        return copy;
    }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    public string tag;
    public Transform transform { get; }

    public GameObject(string name)
    {
        this.name = name;
        transform = (Transform)Add(new Transform(), false);
        Engine.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new() => (T)Add(new T(), Engine.objects.Contains(this));

    internal Component Add(Component c, bool awake)
    {
        c.gameObject = this;
        components.Add(c);
        if (awake)
            (c as MonoBehaviour)?.Send("Awake");
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

    internal override void Kill()
    {
        base.Kill();
        Engine.objects.Remove(this);
        components.ForEach(c => c.Kill());
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class MonoBehaviour : Component
{
    internal bool started;

    // Unity finds its messages by name, private methods too.
    internal void Send(string message, params object[] args) =>
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);

    public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

    public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Repeat(methodName, time, repeatRate));

    IEnumerator Repeat(string methodName, float time, float repeatRate)
    {
        yield return new WaitForSeconds(time);
        while (true)
        {
            Send(methodName);
            yield return new WaitForSeconds(repeatRate);
        }
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public enum Space { World, Self }

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;

    public void Translate(Vector3 v, Space relativeTo = Space.Self)
    {
        float a = relativeTo == Space.World ? 0 : rotation.z * MathF.PI / 180, c = MathF.Cos(a), s = MathF.Sin(a);
        position += new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
    }

    /// <summary>
    /// Only the z angle is applied and x and y are ignored, unlike Unity, which turns about all
    /// three axes.
    /// </summary>
    public void Rotate(float xAngle, float yAngle, float zAngle) => rotation.z += zAngle;
}

public record struct Vector2(float x, float y)
{
    public static Vector2 up => new Vector2(0, 1);
    public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 down => new Vector3(0, -1, 0);
    public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
}

// Only a turn about z, in degrees.
public record struct Quaternion(float z)
{
    public static Quaternion identity => default;
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

public static class Random
{
    static readonly System.Random source = new();
    public static int Range(int minInclusive, int maxExclusive) => source.Next(minInclusive, maxExclusive);
    /// <summary>
    /// NextDouble stays below 1, so max is never returned, unlike Unity, whose float Range includes
    /// it.
    /// </summary>
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)source.NextDouble() * (maxInclusive - minInclusive);
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

// Kept in memory only.
public static class PlayerPrefs
{
    static readonly Dictionary<string, double> values = new();
    public static int GetInt(string key, int defaultValue) => (int)values.GetValueOrDefault(key, defaultValue);
    public static void SetInt(string key, int value) => values[key] = value;
    public static float GetFloat(string key, float defaultValue) => (float)values.GetValueOrDefault(key, defaultValue);
    public static void SetFloat(string key, float value) => values[key] = value;
    public static void DeleteAll() => values.Clear();
}

public static class Input
{
    public static readonly Dictionary<string, float> axes = new();
    public static HashSet<KeyCode> keys = new();
    public static List<Touch> touches = new();
    /// <summary>
    /// An unset axis gives 0 here, while Unity throws for an axis that is not set up.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKey(KeyCode key) => keys.Contains(key);
    public static int touchCount => touches.Count;
    public static Touch GetTouch(int index) => touches[index];
}

public record struct Touch(Vector2 position, TouchPhase phase);

public enum TouchPhase { Began, Moved, Ended }

public enum KeyCode { Delete, J }

// Orthographic, size 5, at (0, 0, -10), on a 1080 x 1920 pixel portrait screen.
public class Camera : Component
{
    public float nearClipPlane = 0.3f;
    /// <summary>
    /// Takes the first camera of any tag and throws when there is none, while Unity looks for the
    /// MainCamera tag and gives null.
    /// </summary>
    public static Camera main => Engine.objects.Select(o => o.GetComponent<Camera>()).First(c => c != null);

    public Vector3 ViewportToWorldPoint(Vector3 v) => new Vector3((2 * v.x - 1) * 5 * 1080 / 1920, (2 * v.y - 1) * 5, v.z - 10);

    public Vector3 ScreenToWorldPoint(Vector3 v) => ViewportToWorldPoint(new Vector3(v.x / 1080, v.y / 1920, v.z));
}

// No gravity.
public class Rigidbody2D : Component
{
    public Vector2 velocity;
}

// A circle.
public class Collider2D : Component
{
    public float radius = 0.5f;
}

// Plays no animation.
public class Animator : Component
{
    public void SetTrigger(string name) { }
}
