// Stand-in for the Unity engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// Destroy takes effect at once here, while Unity waits until the current frame's update loop ends.
/// </summary>
public class Object
{
    private static readonly List<Object> live = new List<Object>();

    public Object() => live.Add(this);
    public static void Destroy(Object obj) => live.Remove(obj);
    public static Object FindObjectOfType(Type type) => live.Find(type.IsInstanceOfType);

    // As in the engine, a destroyed object equals null.
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !live.Contains(a) && !live.Contains(b);

    public static bool operator !=(Object a, Object b) => !(a == b);
}

public class MonoBehaviour : Object
{
    // The engine calls Awake, Update and OnGUI by name.
    public void SendMessage(string methodName) =>
        GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
}

public static class Time
{
    public static float timeScale = 1f;
}

public static class Input
{
    public static Vector2 mouseScrollDelta;
    public static bool middleButtonDown;

    public static bool GetMouseButtonDown(int button) => button == 2 && middleButtonDown;
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
    public static float Sign(float f) => f >= 0f ? 1f : -1f;
    public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
    public static float Round(float f) => (float)Math.Round(f);
    public static bool Approximately(float a, float b) => Math.Abs(a - b) < 1e-5f;
}

public static class GUI
{
    /// <summary>
    /// Writes the text to the console rather than drawing it.
    /// </summary>
    public static void Label(Rect position, string text) => Console.WriteLine(text);
}

public struct Rect
{
    public Rect(float x, float y, float width, float height) { }
}

public struct Vector2
{
    public float y;
}
