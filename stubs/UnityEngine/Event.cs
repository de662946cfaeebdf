// Engine stand-in: UnityEngine.Event, the GUI event OnGUI reads. Each frame, after LateUpdate, OnGUI runs once for
// each key pressed that frame (Event.current is that key event) and once more with a plain (repaint) event.
using System;

namespace UnityEngine
{
    public sealed class Event
    {
        private static readonly KeyCode[] keys = (KeyCode[])Enum.GetValues(typeof(KeyCode));

        public static Event current { get; private set; } = new Event();

        public bool isKey { get; private set; }

        public KeyCode keyCode { get; private set; }

        internal static void SendGUI()
        {
            foreach (KeyCode key in keys)
            {
                if (key != KeyCode.None && (key < KeyCode.Mouse0 || key > KeyCode.Mouse6) && Input.GetKeyDown(key))
                {
                    current = new Event { isKey = true, keyCode = key };
                    Engine.Broadcast("OnGUI");
                }
            }
            current = new Event();
            Engine.Broadcast("OnGUI");
        }
    }
}
