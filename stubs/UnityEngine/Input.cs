// Stand-in for the device: Input, Screen, SystemInfo and the on-screen keyboard. Nothing reads real
// hardware: the host sets the values (touches, mouse position, screen size) and releases keys.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        private static readonly Dictionary<KeyCode, int> s_KeyUpFrame = new Dictionary<KeyCode, int>();

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; set; }
        /// <summary>The touches on the screen this frame, as the host sets them.</summary>
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        /// <summary>The host releases a key: GetKeyUp answers true for it during the next frame.</summary>
        public static void ReleaseKey(KeyCode key) { s_KeyUpFrame[key] = Time.frameCount + 1; }
        public static bool GetKeyUp(KeyCode key) { return s_KeyUpFrame.TryGetValue(key, out int frame) && frame == Time.frameCount; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1136;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get; set; } = "Stand-in device";
    }

    public class TouchScreenKeyboard
    {
        /// <summary>Whether the on-screen keyboard shows; the host sets it.</summary>
        public static bool visible { get; set; }
    }
}
