// Stand-in for the Unity engine, which these machines lack: only the members that src/ and the
// example call, each doing its plain work.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    bool destroyed;
    public static implicit operator bool(Object o) => o != null && !o.destroyed;

    public static T FindObjectOfType<T>() where T : Component =>
        GameObject.scene.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    public static void Destroy(Object o)
    {
        // Takes effect at once, so the object leaves the scene mid-frame; Unity delays destruction
        // until after the current Update loop.
        o.destroyed = true;
        if (o is GameObject g) GameObject.scene.Remove(g);
    }

    // A copy of the prefab with copies of its components, made a child of parent at its position.
    public static GameObject Instantiate(GameObject original, Transform parent)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
        foreach (var c in original.components.Where(c => c is not Transform))
        {
            var clone = (Component)c.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        copy.transform.parent = parent;
        // Puts the copy exactly on the parent, whereas Unity keeps the original's local position
        // relative to the parent.
        copy.transform.position = parent.position;
        GameObject.scene.Add(copy);
        return copy;
    }
}

public class GameObject : Object
{
    // The live objects of the loaded scene, in the order the host adds them.
    public static readonly List<GameObject> scene = new();
    public string tag = "Untagged";
    public int layer;
    public readonly List<Component> components = new();
    public readonly Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    // Calls the method of that name, private or public, on every script of the object.
    public void SendMessage(string methodName, object value = null)
    {
        foreach (var script in components.OfType<MonoBehaviour>().ToList())
        {
            var m = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A name no script has is silently skipped here; Unity's default SendMessage logs an
            // error when nothing receives it.
            m?.Invoke(script, m.GetParameters().Length == 0 ? null : new[] { value });
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
}

public class Transform : Component
{
    public Vector3 position;
    public Vector3 eulerAngles;
    public Transform parent;
    /// <summary>
    /// Sums Euler angles and wraps them with %, so a negative sum stays negative; Unity reads
    /// eulerAngles back between 0 and 360.
    /// </summary>
    public void Rotate(float x, float y, float z) =>
        eulerAngles = new Vector3((eulerAngles.x + x) % 360, (eulerAngles.y + y) % 360, (eulerAngles.z + z) % 360);
}

public class Behaviour : Component { public bool enabled = true; }
public class MonoBehaviour : Behaviour { }
public class Canvas : Behaviour { }
public class AudioClip : Object { }
public class Rigidbody2D : Component { public Vector2 velocity; }
public class Collision2D { public GameObject gameObject; }

// A box of the given size around its object's position.
public class Collider2D : Behaviour { public Vector2 size = new Vector2(1, 1); }

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool isPlaying;
    public void Play() => isPlaying = true;
}

public class Animator : Behaviour
{
    readonly Dictionary<string, float> parameters = new();
    public void SetFloat(string name, float value) => parameters[name] = value;
    public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
    public float GetFloat(string name) => parameters.GetValueOrDefault(name);
    public bool GetBool(string name) => GetFloat(name) != 0;
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 up => new Vector2(0, 1);
    public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public override string ToString() => $"({x:0.#}, {y:0.#})";
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
}

public struct LayerMask
{
    public int value;
    public static implicit operator int(LayerMask m) => m.value;
    public static implicit operator LayerMask(int v) => new LayerMask { value = v };
}

public static class Mathf { public static float Abs(float f) => Math.Abs(f); }

public static class Physics2D
{
    // The first collider on a layer of the mask whose box, grown by the radius, holds the point, else null.
    public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
        GameObject.scene.Where(g => (layerMask & 1 << g.layer) != 0).Select(g => g.GetComponent<Collider2D>())
            .FirstOrDefault(c => c != null && Math.Abs(point.x - c.transform.position.x) <= c.size.x / 2 + radius
                && Math.Abs(point.y - c.transform.position.y) <= c.size.y / 2 + radius);
}

// What the host's input holds for this frame; the host clears buttonsDown after each frame.
public static class Input
{
    public static readonly Dictionary<string, float> axes = new();
    public static readonly HashSet<string> buttonsDown = new();
    public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
}

public static class Time { public static float deltaTime; }

public static class Random
{
    static readonly System.Random generator = new();
    public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
}

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public static class Application
{
    public static bool quitRequested;
    /// <summary>
    /// Only raises the flag for the host; Unity's Quit closes the player.
    /// </summary>
    public static void Quit() => quitRequested = true;
}

public static class PlayerPrefs
{
    static readonly Dictionary<string, float> floats = new();
    public static void SetFloat(string key, float value) => floats[key] = value;
    public static float GetFloat(string key) => floats.GetValueOrDefault(key);
}
