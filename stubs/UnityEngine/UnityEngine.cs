// Stand-in for the Unity engine: only what the scripts call, and a small frame loop that runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public static class Engine
{
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    public static readonly List<GameObject> objects = new();
    static readonly List<IEnumerator> routines = new();
    internal static readonly HashSet<KeyCode> keys = new();
    internal static event Action<string> heard;

    // Unloads the scene: each awake script gets OnDestroy.
    public static void Reset()
    {
        foreach (MonoBehaviour b in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awake))
            Call(b, "OnDestroy");
        objects.Clear();
        routines.Clear();
        Time.time = 0;
    }

    public static void Press(KeyCode key) => keys.Add(key);

    public static void Hear(string phrase) => heard?.Invoke(phrase);

    public static void Frame()
    {
        GameObject[] scene = objects.ToArray();
        foreach (GameObject o in scene)
            Wake(o);
        MonoBehaviour[] behaviours = scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
        foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
        {
            b.started = true;
            Call(b, "Start");
        }
        foreach (Rigidbody body in scene.Select(o => o.GetComponent<Rigidbody>()).Where(body => body != null))
            body.transform.position += body.velocity * Time.deltaTime;
        foreach (MonoBehaviour b in behaviours)
            Call(b, "Update");
        // Each step runs one frame after the last, whatever it yields, unlike Unity, which waits
        // on a yielded instruction such as WaitForSeconds.
        foreach (IEnumerator routine in routines.ToArray())
            if (!routine.MoveNext())
                routines.Remove(routine);
        Time.time += Time.deltaTime;
        // Removed objects get no OnDestroy here, unlike Unity, which calls it on a destroyed
        // object's scripts.
        objects.RemoveAll(o => o.destroyAt <= Time.time);
        keys.Clear();
    }

    internal static void Wake(GameObject o)
    {
        foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().Where(b => !b.awake))
        {
            b.awake = true;
            Call(b, "Awake");
            Call(b, "OnEnable");
        }
    }

    internal static object Call(MonoBehaviour b, string method, params object[] args)
    {
        return b.GetType().GetMethod(method, Engine.Members)?.Invoke(b, args);
    }

    internal static void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
            routines.Add(routine);
    }
}

public class Object
{
    public string name;

    public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, original.transform.rotation);

    // Copies public and [SerializeField] fields, as Unity does, then wakes the clone.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject clone = new(original.name + "(Clone)");
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        clone.transform.localScale = original.transform.localScale;
        // Child objects are not copied, unlike Unity, which clones the whole hierarchy.
        foreach (Component c in original.components.Where(c => !(c is Transform)))
        {
            Component copy = clone.AddComponent(c.GetType());
            foreach (FieldInfo f in c.GetType().GetFields(Engine.Members))
                if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    f.SetValue(copy, f.GetValue(c));
        }
        Engine.Wake(clone);
        return clone;
    }

    public static void Destroy(Object obj, float t)
    {
        // Only a GameObject can be passed, since the cast throws for a Component; Unity also
        // destroys a single Component.
        GameObject o = (GameObject)obj;
        o.destroyAt = Math.Min(o.destroyAt, Time.time + t);
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new();
    internal float destroyAt = float.PositiveInfinity;

    public GameObject(string name, bool inScene = true)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        if (inScene)
            Engine.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    internal Component AddComponent(Type type)
    {
        Component c = (Component)Activator.CreateInstance(type);
        c.gameObject = this;
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
    public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.tag == tag);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool awake, started;

    public void StartCoroutine(string methodName, object value)
    {
        Engine.StartCoroutine((IEnumerator)Engine.Call(this, methodName, value));
    }
}

// A child's position and rotation follow its parent; the parent's scale is left out.
public class Transform : Component
{
    /// <summary>
    /// Assigning this leaves localPosition as it was, so the world position moves; Unity's parent
    /// setter keeps the world position.
    /// </summary>
    public Transform parent;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = new(1, 1, 1);

    public Vector3 position
    {
        get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
        set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
    }

    public Quaternion rotation
    {
        get { return parent == null ? localRotation : parent.rotation * localRotation; }
        set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
    }

    public Vector3 localEulerAngles
    {
        get { return localRotation.eulerAngles; }
        set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
    }

    public Vector3 forward => rotation * Vector3.forward;
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new(0, 0, 0);
    public static Vector3 forward => new(0, 0, 1);
    public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);
    public static implicit operator N.Vector3(Vector3 v) => new(v.x, v.y, v.z);
    public static implicit operator Vector3(N.Vector3 v) => new(v.X, v.Y, v.Z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
    public static Vector3 operator -(Vector3 a, Vector3 b) => (N.Vector3)a - (N.Vector3)b;
    public static Vector3 operator -(Vector3 a) => -(N.Vector3)a;
    public static Vector3 operator *(Vector3 a, float d) => (N.Vector3)a * d;
    public static Vector3 operator /(Vector3 a, float d) => (N.Vector3)a / d;
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    N.Quaternion q;

    Quaternion(N.Quaternion q)
    {
        this.q = q;
    }

    public static Quaternion identity => new(N.Quaternion.Identity);
    public static Quaternion Inverse(Quaternion rotation) => new(N.Quaternion.Inverse(rotation.q));
    public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);
    public static Vector3 operator *(Quaternion rotation, Vector3 point) => N.Vector3.Transform(point, rotation.q);

    // Unity's order: about z, then x, then y.
    public static Quaternion Euler(float x, float y, float z)
    {
        return new(N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180));
    }

    public Vector3 eulerAngles
    {
        get
        {
            float x = q.X, y = q.Y, z = q.Z, w = q.W;
            N.Vector3 radians = new(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1)),
                MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)), MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)));
            N.Vector3 degrees = radians * 180 / MathF.PI + new N.Vector3(360);
            return new(degrees.X % 360, degrees.Y % 360, degrees.Z % 360);
        }
    }
}

public class Camera : Component
{
    /// <summary>
    /// Takes the first object tagged MainCamera and gives null if it has no Camera; Unity picks the
    /// first enabled Camera with that tag.
    /// </summary>
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
}

public enum ForceMode
{
    Impulse
}

// Mass 1 and no gravity: the engine moves the object by velocity times deltaTime each frame.
public class Rigidbody : Component
{
    public Vector3 velocity;

    public void AddForce(Vector3 force, ForceMode mode)
    {
        velocity += force;
    }
}

public class Mesh : Object
{
    /// <summary>
    /// These arrays are held as given, so changing an element changes the mesh at once; Unity's
    /// getters return copies, which count only once assigned back.
    /// </summary>
    public Vector3[] vertices, normals;
    readonly int[][] triangles = { new int[0] };

    public int subMeshCount => triangles.Length;
    public int[] GetTriangles(int submesh) => (int[])triangles[submesh].Clone();
    public void SetTriangles(int[] triangles, int submesh) => this.triangles[submesh] = triangles;
}

public class MeshFilter : Component
{
    public Mesh mesh;
}

public class MeshCollider : Component
{
    public Mesh sharedMesh;
}

public struct Ray
{
    public Vector3 origin, direction;

    public Ray(Vector3 origin, Vector3 direction)
    {
        this.origin = origin;
        this.direction = N.Vector3.Normalize(direction);
    }
}

public struct RaycastHit
{
    public float distance;
}

public static class Physics
{
    // The nearest hit on the front faces (clockwise seen from the front) of every MeshCollider.
    public static bool Raycast(Ray ray, out RaycastHit hitInfo)
    {
        hitInfo = new() { distance = float.PositiveInfinity };
        foreach (GameObject o in Engine.objects)
        {
            Mesh mesh = o.GetComponent<MeshCollider>()?.sharedMesh;
            if (mesh == null)
                continue;
            Transform t = o.transform;
            N.Vector3 origin = ray.origin, direction = ray.direction;
            N.Vector3[] world = Array.ConvertAll(mesh.vertices, v => (N.Vector3)(t.position + t.rotation * ((N.Vector3)v * t.localScale)));
            for (int m = 0; m < mesh.subMeshCount; m++)
            {
                int[] triangles = mesh.GetTriangles(m);
                for (int i = 0; i < triangles.Length; i += 3)
                {
                    N.Vector3 a = world[triangles[i]], e1 = world[triangles[i + 1]] - a, e2 = world[triangles[i + 2]] - a;
                    N.Vector3 p = N.Vector3.Cross(direction, e2), s = origin - a, q = N.Vector3.Cross(s, e1);
                    float det = N.Vector3.Dot(e1, p);
                    if (det <= 1e-6f)
                        continue;
                    float u = N.Vector3.Dot(s, p) / det, v = N.Vector3.Dot(direction, q) / det, distance = N.Vector3.Dot(e2, q) / det;
                    if (u >= 0 && v >= 0 && u + v <= 1 && distance > 0 && distance < hitInfo.distance)
                        hitInfo.distance = distance;
                }
            }
        }
        return hitInfo.distance < float.PositiveInfinity;
    }
}

public enum KeyCode
{
    Space,
    L
}

public static class Input
{
    public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
}

public static class Time
{
    /// <summary>
    /// Fixed at a thirtieth of a second, unlike Unity, where it varies from frame to frame.
    /// </summary>
    public const float deltaTime = 1 / 30f;
    public static float time { get; internal set; }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
    public static void LogErrorFormat(string format, params object[] args) => Console.Error.WriteLine(format, args);
}

public static class Random
{
    /// <summary>
    /// Never reaches 1 here, while Unity's range includes 1.
    /// </summary>
    public static float value => System.Random.Shared.NextSingle();
}

public class SerializeField : Attribute;

public class RequireComponent(Type type) : Attribute;

public class WWWForm;
