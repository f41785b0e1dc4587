// Stand-in for the Unity engine (UnityEngine), not Unity itself: Debug, Application, Handheld, Screen, GUI, SerializeField.
using System;

namespace UnityEngine;

public static class Debug
{
    public static void Log(object message) { Engine.Log?.Invoke(message?.ToString() ?? "Null"); }
    public static void LogError(object message) { Log("Error: " + message); }
}

public static class Application
{
    public static int targetFrameRate = -1;
    public static void Quit() { Debug.Log("Application.Quit"); }
    public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
}

public static class Handheld
{
    public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
}

public static class Screen
{
    /// <summary>
    /// Screen size is fixed at 1280 by 720 in this stub, whereas Unity reports the real window or
    /// display size.
    /// </summary>
    public static int width => 1280;
    public static int height => 720;
}

public enum TextAnchor { UpperLeft }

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
    public static void Label(Rect position, string text, GUIStyle style) { Engine.GuiLabels.Add(text); }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }
