// Stand-in for the Unity engine, not Unity: time, input, logging, GUI and scene loading, read from and
// recorded for the host.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => Host.time;
        /// <summary>
        /// This gives the same value as time; Unity's timeSinceLevelLoad starts again from zero
        /// when a scene loads.
        /// </summary>
        public static float timeSinceLevelLoad => Host.time;
        public static float deltaTime => Host.deltaTime;
    }

    public static class Random
    {
        public static int Range(int min, int max) => Host.random.Next(min, max);
    }

    public static class Input
    {
        public static bool GetKey(string name) => Host.held.Contains(name);
        public static bool GetKeyDown(KeyCode key) => Down(key.ToString().ToLowerInvariant());
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && Down("space");
        public static bool GetMouseButton(int button) => GetKey("mouse " + button);
        static bool Down(string name) => GetKey(name) && !Host.before.Contains(name);
        static float Key(string name) => GetKey(name) ? 1 : 0;

        /// <summary>
        /// Keys give -1, 0 or 1 at once; Unity's default keyboard axes ramp toward these values
        /// with smoothing.
        /// </summary>
        public static float GetAxis(string axisName) => axisName switch
        {
            "Vertical" => Key("w") - Key("s"),
            "Horizontal" => Key("d") - Key("a"),
            "Mouse X" => Host.mouseX,
            "Mouse Y" => Host.mouseY,
            _ => 0,
        };
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        public static void Quit() => Host.quit = true;
    }

    public static class Debug
    {
        // Written to standard output; a line equal to the last one is kept but not printed again.
        public static void Log(object message)
        {
            var line = message?.ToString() ?? "Null";
            if (Host.logs.Count == 0 || Host.logs[^1] != line) Console.WriteLine(line);
            Host.logs.Add(line);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed numbers; Unity reports the size of the actual window in pixels.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static void Label(Rect position, string text) => Host.labels.Add(text);
        public static void Label(Rect position, string text, GUIStyle style) => Host.labels.Add(text);
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public RectOffset margin, padding;
        public int fontSize;
        public FontStyle fontStyle;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) => (alignment, margin, padding, fontSize, fontStyle) = (other.alignment, other.margin, other.padding, other.fontSize, other.fontStyle);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.scene = sceneName;
    }
}
