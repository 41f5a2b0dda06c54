// Stand-in for the Unity engine: vectors, objects with components and transforms, sphere
// colliders with ray casts against them, and the keyboard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new(0f, 0f, 0f);

    /// <summary>
    /// A zero vector gives NaN here; Unity gives zero for it.
    /// </summary>
    public Vector3 normalized => this * (1f / MathF.Sqrt(Dot(this, this)));

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);

    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

public enum QueryTriggerInteraction
{
    Ignore,
}

public enum KeyCode
{
    LeftControl,
    F8,
}

public class Object
{
    public string name { get; set; }

    public static void Destroy(Object obj)
    {
        if (obj is Component component)
        {
            // Removed at once here; Unity destroys it after the current frame's update.
            component.gameObject.components.Remove(component);
        }
    }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    public int layer;

    public Transform transform { get; }

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this, name = name };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    // The stand-in's objects stand alone, with no parents or children to search.
    public T GetComponentInParent<T>() => GetComponent<T>();

    public T GetComponentInChildren<T>() => GetComponent<T>();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
}

public class MonoBehaviour : Component
{
}

public class Transform : Component
{
    public Vector3 position;
}

// A sphere of the radius around its transform's position; each one made joins the scene.
public class Collider : Component
{
    public float radius = 0.5f;

    public Collider() => Physics.Colliders.Add(this);
}

public struct RaycastHit
{
    public Collider collider;
    public Vector3 point;

    /// <summary>
    /// Throws where nothing was hit; Unity gives null then.
    /// </summary>
    public Transform transform => collider.transform;
}

public static class Physics
{
    // The scene's colliders; a new scene clears them.
    public static readonly List<Collider> Colliders = new();

    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance,
        int layerMask, QueryTriggerInteraction queryTriggerInteraction)
    {
        hitInfo = default;
        direction = direction.normalized;
        foreach (var collider in Colliders.Where(collider => (layerMask & 1 << collider.gameObject.layer) != 0))
        {
            var toCenter = collider.transform.position - origin;
            float along = Vector3.Dot(toCenter, direction);
            float offAxis = Vector3.Dot(toCenter, toCenter) - along * along;
            // NaN where the ray passes by the sphere, negative where it starts inside or behind it.
            float entry = along - MathF.Sqrt(collider.radius * collider.radius - offAxis);
            if (entry >= 0f && entry <= maxDistance)
            {
                maxDistance = entry;
                hitInfo = new RaycastHit { collider = collider, point = origin + direction * entry };
            }
        }
        return hitInfo.collider != null;
    }
}

public static class Input
{
    public static readonly HashSet<KeyCode> HeldKeys = new();
    public static readonly HashSet<KeyCode> PressedKeys = new();

    public static bool GetKey(KeyCode key) => HeldKeys.Contains(key);

    public static bool GetKeyDown(KeyCode key) => PressedKeys.Contains(key);
}
