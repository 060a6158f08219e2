// Stand-in for the Unity engine, written from what the scripts call. No rendering, no sound output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NAudio.Dsp;

namespace UnityEngine;

public class GameObject
{
    public string name, tag = "Untagged";
    public Transform transform;
    internal List<Component> components = new();
    public GameObject(string name) { this.name = name; Engine.objects.Add(this); transform = AddComponent<Transform>(); }
    public T AddComponent<T>() where T : Component => (T)Add(typeof(T));
    Component Add(Type type)
    {
        foreach (var r in type.GetCustomAttributes<RequireComponent>())
            if (components.Find(r.type.IsInstanceOfType) == null) Add(r.type);
        return Attach((Component)Activator.CreateInstance(type));
    }
    internal Component Attach(Component c)
    {
        c.gameObject = this;
        components.Add(c);
        return c;
    }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    /// <summary>
    /// Any tag is accepted and an unmatched one gives null, unlike Unity, which throws for a tag
    /// not defined in the project.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.tag == tag);
    public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);
    /// <summary>
    /// Methods are invoked without arguments, and a missing one is skipped silently. Unity's
    /// SendMessage(string) differs: it logs an error when no component has the method.
    /// </summary>
    public void SendMessage(string method) { foreach (var c in components) Engine.Call(c, method); }
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;
    internal Component Copy() => (Component)MemberwiseClone();
}

public class Transform : Component
{
    public Vector3 position, localScale = new(1, 1, 1);
    public Quaternion rotation = Quaternion.identity;
    public Vector3 eulerAngles { set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
    public Vector3 forward => rotation * Vector3.forward;
    public void Translate(Vector3 v) => position += rotation * v;
}

public class MonoBehaviour : Component
{
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var g = new GameObject(original.name + "(Clone)") { tag = original.tag };
        foreach (var c in original.components) if (c is Transform t) g.transform.localScale = t.localScale; else g.Attach(c.Copy());
        g.transform.position = position;
        g.transform.rotation = rotation;
        return g;
    }
}

public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }
public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
public class RequireComponent : Attribute { internal Type type; public RequireComponent(Type type) => this.type = type; }
public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
public static class Gizmos { public static void DrawWireSphere(Vector3 center, float radius) => Console.WriteLine($"wire sphere at {center}, radius {radius}"); }

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 forward => new(0, 0, 1);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => Normalize(this);
    public static Vector3 Normalize(Vector3 v) => v.magnitude > 1e-5f ? v / v.magnitude : default;
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 v, float f) => new(v.x * f, v.y * f, v.z * f);
    public static Vector3 operator *(float f, Vector3 v) => v * f;
    public static Vector3 operator /(Vector3 v, float f) => v * (1 / f);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    const float degree = MathF.PI / 180;
    System.Numerics.Quaternion q;
    public static Quaternion identity => new() { q = System.Numerics.Quaternion.Identity };
    // Unity's order: z, then x, then y.
    public static Quaternion Euler(float x, float y, float z) => new() { q = System.Numerics.Quaternion.CreateFromYawPitchRoll(y * degree, x * degree, z * degree) };
    public static Vector3 operator *(Quaternion r, Vector3 v)
    {
        var t = System.Numerics.Vector3.Transform(new(v.x, v.y, v.z), r.q);
        return new(t.X, t.Y, t.Z);
    }
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    public static float Pow(float f, float p) => MathF.Pow(f, p);
}

public static class Random
{
    static System.Random random = new();
    public static int Range(int min, int max) => random.Next(min, max);
}

public enum FFTWindow { Blackman }

public class AudioClip
{
    public string name;
    public int channels, frequency, samples;
    internal float[] data;
    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
        new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
    public bool SetData(float[] data, int offsetSamples) { data.CopyTo(this.data, offsetSamples * channels); return true; }
}

public class AudioSource : Component
{
    public AudioClip clip;
    bool playing;
    float start;
    public void Play() { playing = true; start = Engine.time; }
    public void Stop() => playing = false;
    public float time => playing ? Engine.time - start : 0;
    public bool isPlaying => playing && time * clip.frequency < clip.samples;

    public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
    {
        int n = 2 * samples.Length, end = isPlaying ? (int)(time * clip.frequency) : 0;
        var fft = new Complex[n];
        for (int i = 0, s = end - n; i < n; i++, s++)
            if (s >= 0) fft[i].X = clip.data[s * clip.channels + channel]
                * (0.42f - 0.5f * MathF.Cos(2 * MathF.PI * i / (n - 1)) + 0.08f * MathF.Cos(4 * MathF.PI * i / (n - 1)));
        FastFourierTransform.FFT(true, (int)Math.Log2(n), fft);
        for (int i = 0; i < samples.Length; i++) samples[i] = MathF.Sqrt(fft[i].X * fft[i].X + fft[i].Y * fft[i].Y);
    }
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    /// <summary>
    /// Velocity changes by force times 0.02 s with no mass, and bodies get no gravity. A new Unity
    /// Rigidbody differs: it falls under gravity by default.
    /// </summary>
    public void AddForce(Vector3 force) => velocity += force * Engine.step;
}

public class Collider : Component { }

public static class Physics
{
    /// <summary>
    /// Only each collider's transform position is tested against the radius, unlike Unity, which
    /// tests the collider's shape.
    /// </summary>
    public static Collider[] OverlapSphere(Vector3 center, float radius) => Engine.All<Collider>().Where(c => (c.transform.position - center).magnitude <= radius).ToArray();
}

public static class Engine
{
    public const float step = 0.02f;
    static int frame;
    public static float time => frame * step;
    internal static List<GameObject> objects = new();
    static List<(IEnumerator routine, float at)> waiting = new();
    static HashSet<Component> started = new();

    public static void LoadScene() { objects.Clear(); waiting.Clear(); started.Clear(); frame = 0; }

    /// <summary>
    /// Every frame is one 0.02 s step with exactly one FixedUpdate. Unity differs: its frame time
    /// follows the clock, and it may run FixedUpdate zero or several times a frame.
    /// </summary>
    public static void Frame()
    {
        var scripts = All<MonoBehaviour>().ToList();
        foreach (var s in scripts) if (started.Add(s)) Call(s, "Start");
        foreach (var s in scripts) Call(s, "FixedUpdate");
        foreach (var rb in All<Rigidbody>()) rb.transform.position += rb.velocity * step;
        foreach (var s in scripts) Call(s, "Update");
        foreach (var w in waiting.ToList()) if (time >= w.at) { waiting.Remove(w); Resume(w.routine); }
        frame++;
    }

    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext()) waiting.Add((routine, routine.Current is WaitForSeconds w ? time + w.seconds : time + step));
    }

    internal static IEnumerable<T> All<T>() => objects.SelectMany(o => o.components).OfType<T>();

    internal static void Call(object o, string method) =>
        o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(o, null);
}
