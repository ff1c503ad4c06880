// A plain stand-in for the Unity engine, a host that can't be had here: the members the game calls,
// and the engine's part (frames, scenes, input). Each effect on the world prints one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public const float frame = 0.02f;
    public static List<GameObject> objects = new List<GameObject>();
    public static Action<int> buildScene;
    public static bool loading;
    static List<(MonoBehaviour owner, IEnumerator steps, float resumeAt)> routines = new();

    public static void Log(string who, string what)
    {
        if (!loading)
            Console.WriteLine(who + ": " + what);
    }

    public static void Load(int scene)
    {
        Log("Scene", "loads " + scene);
        objects.Clear();
        routines.Clear();
        loading = true;
        buildScene(scene);
        loading = false;
        foreach (GameObject o in objects.Where(o => o.parent == null).ToList())
            o.Enable();
    }

    // Start comes before a behaviour's first Update; one shown during the frame updates on the next.
    public static void Frame()
    {
        Time.deltaTime = frame;
        Time.time += frame;
        List<MonoBehaviour> live = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.live).ToList();
        foreach (MonoBehaviour b in live.Where(b => !b.started))
        {
            b.started = true;
            b.Call("Start");
        }
        foreach (MonoBehaviour b in live.Where(b => b.live))
            b.Call("Update");
        foreach (var r in routines.Where(r => Time.time >= r.resumeAt).ToList())
            if (routines.Remove(r))
                StartCoroutine(r.owner, r.steps);
        Input.down = null;
        Input.mouseX = Input.mouseY = 0;
    }

    // A coroutine runs to its next WaitForSeconds, and stops with its owner.
    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
    {
        if (owner.live && steps.MoveNext())
            routines.Add((owner, steps, Time.time + ((steps.Current as WaitForSeconds)?.seconds ?? 0)));
    }
}

public class Object
{
    public virtual string name { get; set; }

    /// <summary>
    /// This removes at once, and for a GameObject only that object, whose children stay in
    /// Engine.objects. Unity delays destruction to the end of the frame and destroys children too.
    /// </summary>
    public static void Destroy(Object o)
    {
        if (o is Component c)
            c.gameObject.components.Remove(c);
        else
            Engine.objects.Remove((GameObject)o);
        Engine.Log(o.name, (o is Component ? o.GetType().Name + " " : "") + "destroyed");
    }

    public static T FindObjectOfType<T>() where T : Component =>
        Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public bool activeSelf = true;
    public GameObject parent;
    public List<GameObject> children = new List<GameObject>();
    public List<Component> components = new List<Component>();
    public Transform transform;

    /// <summary>
    /// The second argument makes the new object a child, unlike Unity, whose second constructor
    /// argument lists component types.
    /// </summary>
    public GameObject(string name, GameObject parent = null)
    {
        this.name = name;
        this.parent = parent;
        parent?.children.Add(this);
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy => Engine.objects.Contains(this) && activeSelf && (parent == null || parent.activeInHierarchy);

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// This searches inactive children too, unlike Unity's default, which returns components only
    /// from active objects.
    /// </summary>
    public T GetComponentInChildren<T>() where T : Component =>
        GetComponent<T>() ?? children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

    public void SetActive(bool value)
    {
        if (activeSelf == value)
            return;
        bool was = activeInHierarchy;
        // Hiding calls no OnDisable, unlike Unity, which calls it on each enabled behaviour that
        // becomes inactive.
        activeSelf = value;
        Engine.Log(name, value ? "shown" : "hidden");
        if (!was && !Engine.loading)
            Enable();
    }

    internal void Enable()
    {
        if (!activeInHierarchy)
            return;
        foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
        {
            if (!b.awoken)
                b.Call("Awake");
            b.awoken = true;
            b.Call("OnEnable");
        }
        children.ToList().ForEach(c => c.Enable());
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
}

public class MonoBehaviour : Component
{
    internal bool awoken, started;
    internal bool live => gameObject.activeInHierarchy && gameObject.components.Contains(this);

    public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

    public void Call(string message, params object[] args) =>
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

public readonly record struct Vector3(float x, float y, float z)
{
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    public override string ToString() => $"({x + 0:0.##}, {y + 0:0.##}, {z + 0:0.##})";
}

public class Transform : Component
{
    Vector3 place, angles;
    /// <summary>
    /// Children keep their own positions when a parent moves, unlike Unity, where child transforms
    /// follow the parent.
    /// </summary>
    public Vector3 position { get => place; set { if (value != place) Engine.Log(name, "moves to " + value); place = value; } }
    public Vector3 eulerAngles { get => angles; set { if (value != angles) Engine.Log(name, "turns to " + value); angles = value; } }

    public Vector3 forward
    {
        get
        {
            float yaw = angles.y * MathF.PI / 180, pitch = angles.x * MathF.PI / 180;
            return new Vector3(MathF.Sin(yaw) * MathF.Cos(pitch), -MathF.Sin(pitch), MathF.Cos(yaw) * MathF.Cos(pitch));
        }
    }
}

public static class Time
{
    /// <summary>
    /// Only Engine.Frame sets these, in fixed steps of 0.02 seconds, unlike Unity's frame-dependent
    /// deltaTime.
    /// </summary>
    public static float deltaTime, time;
}

public class WaitForSeconds
{
    public float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Input
{
    public static string down;
    public static float mouseX, mouseY;
    public static bool anyKeyDown => down != null;
    public static bool GetButtonDown(string name) => string.Equals(down, name, StringComparison.OrdinalIgnoreCase);
    public static bool GetKeyDown(string name) => GetButtonDown(name);
    public static float GetAxis(string axis) => axis == "Mouse X" ? mouseX : axis == "Mouse Y" ? mouseY : 0;
}

public static class PlayerPrefs
{
    /// <summary>
    /// Values are held in memory only and lost when the process ends, unlike Unity, which saves
    /// PlayerPrefs to disk.
    /// </summary>
    static Dictionary<string, object> prefs = new Dictionary<string, object>();
    public static int GetInt(string key, int value) => (int)prefs.GetValueOrDefault(key, value);
    public static float GetFloat(string key, float value) => (float)prefs.GetValueOrDefault(key, value);
    public static void SetInt(string key, int value) => prefs[key] = value;
    public static void SetFloat(string key, float value) => prefs[key] = value;
    public static void DeleteAll() => prefs.Clear();
}

public static class Random
{
    static System.Random random = new System.Random();
    public static int Range(int min, int max) => random.Next(min, max);
}

public class Animator : Component
{
    public void SetTrigger(string trigger) => Engine.Log(name, "animator trigger " + trigger);
    public void SetBool(string parameter, bool value) => Engine.Log(name, "animator " + parameter + " = " + value);
}

public class AudioClip : Object { }
public class Material : Object { }
public class Sprite : Object { }

public class AudioSource : Component
{
    public AudioClip clip;
    float level = 1;

    // A fade prints each tenth it passes.
    public float volume
    {
        get => level;
        set
        {
            value = Math.Clamp(value, 0, 1);
            if (Math.Round(value, 1) != Math.Round(level, 1))
                Engine.Log(name, "volume " + Math.Round(value, 1));
            level = value;
        }
    }

    public void Play() => Engine.Log(name, "plays " + clip.name);
    public void PlayOneShot(AudioClip clip) => Engine.Log(name, "plays " + clip.name);
}

public class ParticleSystem : Component
{
    public void Play() => Engine.Log(name, "particles play");
    public void Stop() => Engine.Log(name, "particles stop");
}

public class MeshRenderer : Component
{
    Material shown;
    public Material material { get => shown; set { shown = value; Engine.Log(name, "material " + value.name); } }
}

public class Collider : Component { }
public class BoxCollider : Collider { }

public struct RaycastHit
{
    public Collider collider;
    public float distance;
}

public static class Physics
{
    // The nearest collider on the ray; each is a box of size 1 round its object's position.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
    {
        hit = default;
        foreach (Collider c in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider>()).Where(c => c != null))
        {
            Vector3 p = origin - c.transform.position;
            float[] from = { p.x, p.y, p.z }, along = { direction.x, direction.y, direction.z };
            float near = 0, far = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float a = (-0.5f - from[i]) / along[i], b = (0.5f - from[i]) / along[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            if (near > 0 && near <= far && (hit.collider == null || near < hit.distance))
                hit = new RaycastHit { collider = c, distance = near };
        }
        return hit.collider != null;
    }
}

public readonly record struct Color(float r, float g, float b)
{
    public static Color white => new Color(1, 1, 1);
    public static Color red => new Color(1, 0, 0);
}

public readonly record struct Resolution(int width, int height);

public static class Screen
{
    /// <summary>
    /// The list is fixed, with the middle entry as current, whereas Unity reads these from the
    /// display.
    /// </summary>
    public static Resolution[] resolutions = { new Resolution(1280, 720), new Resolution(1920, 1080), new Resolution(2560, 1440) };
    public static Resolution currentResolution = resolutions[1];
    static bool full = true;
    public static bool fullScreen { get => full; set { full = value; Engine.Log("Screen", "fullscreen " + value); } }

    public static void SetResolution(int width, int height, bool fullscreen)
    {
        currentResolution = new Resolution(width, height);
        Engine.Log("Screen", "resolution " + width + " x " + height + ", fullscreen " + fullscreen);
    }
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static CursorLockMode lockState { set => Engine.Log("Cursor", "lock " + value); }
    public static bool visible { set => Engine.Log("Cursor", "visible " + value); }
}

public static class Application
{
    public static bool quit;
    public static void OpenURL(string url) => Engine.Log("Application", "opens " + url);

    /// <summary>
    /// This only raises a flag that Program.Main checks, whereas Unity closes the player.
    /// </summary>
    public static void Quit()
    {
        quit = true;
        Engine.Log("Application", "quits");
    }
}
