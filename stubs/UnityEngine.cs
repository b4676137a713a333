// Stand-in for the Unity engine: objects, components and message delivery, and the sprite and
// texture types the plugin uses. Nothing is drawn.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    public static T Instantiate<T>(T original) where T : Object => (T)original.Clone();

    // No scenes load here, so there is nothing to keep.
    public static void DontDestroyOnLoad(Object target) { }

    internal virtual Object Clone() => (Object)MemberwiseClone();
}

public class GameObject : Object
{
    private readonly List<Component> _components = [];

    public GameObject(string name) => this.name = name;

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new() { gameObject = this };
        _components.Add(component);
        return component;
    }

    public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Calls the method, public or private, on each component that has it.
    /// </summary>
    public void SendMessage(string methodName)
    {
        foreach (Component component in _components.ToList())
            component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
    }

    // Named with "(Clone)" appended, as the engine does; each component is copied and bound to the copy.
    internal override Object Clone()
    {
        GameObject copy = new(name + "(Clone)");
        foreach (Component component in _components)
        {
            Component componentCopy = (Component)component.Clone();
            componentCopy.gameObject = copy;
            copy._components.Add(componentCopy);
        }
        return copy;
    }
}

public class Component : Object
{
    public GameObject gameObject;
}

public class MonoBehaviour : Component { }

public class Texture2D(int width, int height) : Object
{
    public int width = width;
    public int height = height;
}

public struct Rect(float x, float y, float width, float height)
{
    public float x = x, y = y, width = width, height = height;
}

public struct Vector2(float x, float y)
{
    public float x = x, y = y;
}

public class Sprite : Object
{
    public float pixelsPerUnit;
    public Rect rect;

    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new() { rect = rect, pixelsPerUnit = pixelsPerUnit };
}

public static class ImageConversion
{
    private static readonly byte[] PngSignature = [137, 80, 78, 71, 13, 10, 26, 10];

    /// <summary>
    /// Reads the size from the PNG's IHDR header; the pixels are not decoded.
    /// </summary>
    public static bool LoadImage(Texture2D tex, byte[] data)
    {
        if (data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(PngSignature)) return false;
        tex.width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
        tex.height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
        return true;
    }
}
