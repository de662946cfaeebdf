// Engine stand-in: UnityEngine.Event, the GUI event OnGUI reads. In a frame where keys were pressed, after LateUpdate,
// OnGUI runs once for each of those keys (Event.current is that key event); the layout and repaint events, which
// nothing here draws, are not sent.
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
            if (!Input.anyKeyDown)
            {
                return;
            }
            foreach (KeyCode key in keys)
            {
                if (key != KeyCode.None && (key < KeyCode.Mouse0 || key > KeyCode.Mouse6) && Input.GetKeyDown(key))
                {
                    current = new Event { isKey = true, keyCode = key };
                    Engine.Broadcast("OnGUI");
                }
            }
            current = new Event();
        }
    }
}
