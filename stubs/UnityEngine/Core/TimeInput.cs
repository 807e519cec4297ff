// Stand-in for the Unity engine: Time (a fixed frame of 1/30 s scaled by timeScale), Input (fed by
// the player's typed commands), Touch, Screen, SleepTimeout and SystemInfo (an Android phone).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public const float FrameSeconds = 1f / 30f;
        internal static bool s_inFixed;
        private static float s_time;
        private static float s_unscaledTime;
        private static float s_deltaTime;
        private static int s_frameCount;
        private static float s_timeScale = 1f;
        private static float s_fixedDeltaTime = 0.02f;

        internal static void BeginFrame()
        {
            s_frameCount++;
            s_deltaTime = FrameSeconds * s_timeScale;
            s_time += s_deltaTime;
            s_unscaledTime += FrameSeconds;
        }

        internal static void Reset()
        {
            s_time = 0f;
            s_unscaledTime = 0f;
            s_deltaTime = 0f;
            s_frameCount = 0;
            s_timeScale = 1f;
            s_fixedDeltaTime = 0.02f;
            s_inFixed = false;
        }

        public static float deltaTime
        {
            get { return s_inFixed ? s_fixedDeltaTime : s_deltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_frameCount > 0 ? FrameSeconds : 0f; }
        }

        public static float time
        {
            get { return s_time; }
        }

        /// <summary>
        /// Grows by one fixed frame per frame in this stub, not with the wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return s_unscaledTime; }
        }

        public static int frameCount
        {
            get { return s_frameCount; }
        }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }

        public static float fixedDeltaTime
        {
            get { return s_fixedDeltaTime; }
            set { s_fixedDeltaTime = value; }
        }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<string> s_held = new HashSet<string>();
        private static readonly HashSet<string> s_down = new HashSet<string>();
        private static readonly HashSet<string> s_up = new HashSet<string>();
        private static readonly Queue<List<Action>> s_steps = new Queue<List<Action>>();
        private static readonly List<Touch> s_touches = new List<Touch>();
        private static bool s_pointerHeld;
        private static Vector3 s_mouse = new Vector3(640f, 360f, 0f);

        // The player's command queue: each step is applied at the start of one frame.
        internal static void Queue(params Action[] frames)
        {
            foreach (Action a in frames)
            {
                s_steps.Enqueue(new List<Action> { a });
            }
        }

        internal static bool Pending
        {
            get { return s_steps.Count > 0; }
        }

        internal static void PressKey(string name)
        {
            string key = Normalize(name);
            Queue(() => { s_held.Add(key); s_down.Add(key); },
                  () => { s_held.Remove(key); s_up.Add(key); });
        }

        internal static void Tap()
        {
            Queue(() => Pointer(true), () => Pointer(false));
        }

        // A finger of a drag at that position (the player's `drag` command, one phase a frame).
        internal static void DragTouch(TouchPhase phase, Vector2 position)
        {
            s_mouse = new Vector3(position.x, position.y, 0f);
            bool down = phase != TouchPhase.Ended && phase != TouchPhase.Canceled;
            Pointer(down);
            Touch t = s_touches[0];
            t.phase = phase;
            s_touches[0] = t;
        }

        private static void Pointer(bool down)
        {
            string key = "mouse 0";
            Touch t = new Touch();
            t.position = new Vector2(s_mouse.x, s_mouse.y);
            t.phase = down ? TouchPhase.Began : TouchPhase.Ended;
            s_touches.Clear();
            s_touches.Add(t);
            s_pointerHeld = down;
            if (down)
            {
                s_held.Add(key);
                s_down.Add(key);
            }
            else
            {
                s_held.Remove(key);
                s_up.Add(key);
            }
        }

        internal static void BeginFrame()
        {
            if (s_steps.Count > 0)
            {
                foreach (Action a in s_steps.Dequeue())
                {
                    a();
                }
            }
        }

        internal static void EndFrame()
        {
            s_down.Clear();
            s_up.Clear();
            if (!s_pointerHeld)
            {
                s_touches.Clear();
            }
            else
            {
                for (int i = 0; i < s_touches.Count; i++)
                {
                    Touch t = s_touches[i];
                    t.phase = TouchPhase.Stationary;
                    s_touches[i] = t;
                }
            }
        }

        internal static void Reset()
        {
            s_held.Clear();
            s_down.Clear();
            s_up.Clear();
            s_steps.Clear();
            s_touches.Clear();
            s_pointerHeld = false;
        }

        internal static string Normalize(string name)
        {
            string n = name.Trim().ToLowerInvariant();
            switch (n)
            {
                case "esc": return "escape";
                case "enter": return "return";
                case "back": return "escape";
            }
            return n;
        }

        /// <summary>
        /// Unknown key names give false in this stub, where Unity throws an ArgumentException.
        /// </summary>
        public static bool GetKeyDown(string name) { return s_down.Contains(Normalize(name)); }
        public static bool GetKeyUp(string name) { return s_up.Contains(Normalize(name)); }

        public static bool GetMouseButton(int button) { return s_held.Contains("mouse " + button); }
        public static bool GetMouseButtonDown(int button) { return s_down.Contains("mouse " + button); }
        public static bool GetMouseButtonUp(int button) { return s_up.Contains("mouse " + button); }

        // Only the fire button is mapped (to the primary pointer), as on a phone.
        public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && GetMouseButtonDown(0); }
        /// <summary>
        /// Any other button name gives false in this stub, where Unity throws an ArgumentException
        /// for a button not set up in the Input Manager.
        /// </summary>
        public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && GetMouseButtonUp(0); }

        /// <summary>
        /// Always 0 for any name in this stub; Unity reads the configured axis and throws for an
        /// undefined one.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }

        public static Vector3 mousePosition
        {
            get { return s_mouse; }
        }

        public static int touchCount
        {
            get { return s_touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_touches.Count)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return s_touches[index];
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values in this stub; Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        /// <summary>
        /// Only stored in this stub; in Unity, setting it changes when the device's screen dims.
        /// </summary>
        public static int sleepTimeout { get; set; }
    }

    public enum DeviceType
    {
        Handheld = 1
    }

    /// <summary>
    /// Every value is fixed in this stub, where Unity reports the running device's own values.
    /// </summary>
    public static class SystemInfo
    {
        public static string deviceModel { get { return "Android Phone"; } }
        public static string deviceName { get { return "android"; } }
        public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef"; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static int systemMemorySize { get { return 3072; } }
        public static int graphicsMemorySize { get { return 512; } }
        public static string graphicsDeviceName { get { return "Adreno (TM) 506"; } }
        public static string graphicsDeviceVendor { get { return "Qualcomm"; } }
        public static int graphicsDeviceVendorID { get { return 0; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static string graphicsDeviceVersion { get { return "OpenGL ES 3.0"; } }
    }
}
