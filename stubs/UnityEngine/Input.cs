// Engine stand-in: UnityEngine.Input (keys, mouse buttons, mouse position, touches), set by the host or the tests.
using System.Collections.Generic;

namespace UnityEngine
{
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
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> downThisFrame = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> upThisFrame = new HashSet<KeyCode>();
        // The host sets no touches (it plays the mouse), so there are none.
        private static readonly List<Touch> currentTouches = new List<Touch>();

        public static Vector3 mousePosition { get; private set; }

        public static bool multiTouchEnabled { get; set; } = true;

        public static bool anyKeyDown => downThisFrame.Count > 0;

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => downThisFrame.Contains(key);

        public static bool GetKeyUp(KeyCode key) => upThisFrame.Contains(key);

        public static bool GetMouseButton(int button) => GetKey(MouseKey(button));

        public static bool GetMouseButtonDown(int button) => GetKeyDown(MouseKey(button));

        public static int touchCount => currentTouches.Count;

        public static Touch[] touches => currentTouches.ToArray();

        public static Touch GetTouch(int index) => currentTouches[index];

        // Stand-in only: press or release a key. A press marks the key down for this frame, a release marks it up.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                if (held.Add(key))
                {
                    downThisFrame.Add(key);
                }
            }
            else if (held.Remove(key))
            {
                upThisFrame.Add(key);
            }
        }

        // Stand-in only: press or release mouse button 0 (left), 1 (right) or 2 (middle); the same as KeyCode.Mouse0 + button.
        public static void SetMouseButton(int button, bool down)
        {
            SetKey(MouseKey(button), down);
        }

        // Stand-in only: the pointer's position in screen pixels, (0, 0) at the bottom left.
        public static void SetMousePosition(Vector3 screenPoint)
        {
            mousePosition = screenPoint;
        }

        // Called by the frame loop at the end of each tick: clears this frame's down and up marks.
        internal static void EndFrame()
        {
            downThisFrame.Clear();
            upThisFrame.Clear();
        }

        /// <summary>Stand-in only: nothing held, for a clean start.</summary>
        internal static void Clear()
        {
            held.Clear();
            EndFrame();
        }

        private static KeyCode MouseKey(int button) => KeyCode.Mouse0 + button;
    }
}
