// Stand-in for the Unity engine (UnityEngine), not Unity itself: Debug, Application, Handheld, Screen, GUI, attributes.
using System;

namespace UnityEngine;

public static class Debug
{
    public static void Log(object message) { Engine.Log?.Invoke(message?.ToString() ?? "Null"); }
    public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
    public static void LogWarning(object message) { Log(message); }
    public static void LogError(object message) { Log("Error: " + message); }
}

public static class Application
{
    public static int targetFrameRate = -1;
    public static bool isPlaying => true;
    public static void Quit() { Debug.Log("Application.Quit"); }
    public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
}

public static class Handheld
{
    public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
}

public static class Screen
{
    public static int width => 1280;
    public static int height => 720;
}

public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

public class GUIStyleState
{
    public Color textColor = Color.black;
}

public class GUIStyle
{
    public TextAnchor alignment;
    public int fontSize;
    public GUIStyleState normal = new GUIStyleState();
}

public static class GUI
{
    public static void Label(Rect position, string text) { Engine.GuiLabels.Add(text); }
    public static void Label(Rect position, string text, GUIStyle style) { Engine.GuiLabels.Add(text); }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }
public sealed class HideInInspector : Attribute { }
public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
