// Stand-in for Unity's Input: no keyboard, touch screen or sensors headless. A test presses a key with
// Input.PressKey (GetKeyDown is then true during the next frame only), sets touches with Input.SetTouches and sets
// acceleration and deviceOrientation directly.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Input
    {
        static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
        static Touch[] touches = new Touch[0];

        static Input() { EngineLoop.ResetHooks += () => { downFrame.Clear(); touches = new Touch[0]; acceleration = Vector3.zero; deviceOrientation = DeviceOrientation.Unknown; }; }

        /// Test helper: presses and releases the key; GetKeyDown(key) is true during the next frame only.
        public static void PressKey(KeyCode key) => downFrame[key] = Time.frameCount + 1;
        public static bool GetKeyDown(KeyCode key) => downFrame.TryGetValue(key, out var f) && f == Time.frameCount;

        /// Test helper: the fingers now on the screen (they stay until set again).
        public static void SetTouches(params Touch[] current) => touches = current ?? new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => index >= 0 && index < touches.Length ? touches[index]
            : throw new ArgumentException("Index out of bounds.");

        /// The device's acceleration; a desktop has none (zero) unless a test sets it.
        public static Vector3 acceleration { get; set; }
        /// A desktop has no orientation sensor (Unknown) unless a test sets it.
        public static DeviceOrientation deviceOrientation { get; set; }
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    /// The keys the project asks for.
    public enum KeyCode { None = 0, Escape = 27, Q = 113, R = 114, W = 119 }
}
