// Stand-in for UnityEngine.Input: the host sets the pointer and keys between frames (SetMouse, PressKey);
// Down/Up hold for the one frame of the change. A phone: the pressed pointer is also touch 0.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Vector3 sWantedMouse, sMouse, sLastMouse;
        static bool sWantedPressed, sPressed, sDown, sUp;
        static readonly HashSet<KeyCode> sWantedKeys = new HashSet<KeyCode>(), sKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> sKeysUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> sTapped = new HashSet<KeyCode>();
        static Touch[] sTouches = new Touch[0];

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition => sMouse;
        public static bool GetMouseButton(int button) => button == 0 && sPressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && sDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && sUp;
        public static bool GetKeyUp(KeyCode key) => sKeysUp.Contains(key);

        public static int touchCount => sTouches.Length;
        public static Touch[] touches => (Touch[])sTouches.Clone();
        public static Touch GetTouch(int index) => sTouches[index];

        // Stand-in only: the pointer for the next frames (screen pixels, primary button held or not).
        public static void SetMouse(Vector3 position, bool pressed)
        {
            sWantedMouse = position;
            sWantedPressed = pressed;
        }

        // Stand-in only: a key pressed in the next frame and released in the one after.
        public static void PressKey(KeyCode key)
        {
            sWantedKeys.Add(key);
            sTapped.Add(key);
        }

        internal static void BeginFrame()
        {
            sLastMouse = sMouse;
            sMouse = sWantedMouse;
            sDown = sWantedPressed && !sPressed;
            sUp = !sWantedPressed && sPressed;
            sPressed = sWantedPressed;
            sKeysUp.Clear();
            foreach (KeyCode k in sKeys)
                if (!sWantedKeys.Contains(k)) sKeysUp.Add(k);
            sKeys.Clear();
            sKeys.UnionWith(sWantedKeys);
            if (!sPressed && !sUp) sTouches = new Touch[0];
            else
            {
                TouchPhase phase = sDown ? TouchPhase.Began : sUp ? TouchPhase.Ended
                    : sMouse != sLastMouse ? TouchPhase.Moved : TouchPhase.Stationary;
                sTouches = new[] { new Touch { position = sMouse, phase = phase } };
            }
        }

        internal static void EndFrame()
        {
            sWantedKeys.ExceptWith(sTapped);
            sTapped.Clear();
        }

        internal static void ResetState()
        {
            sWantedMouse = sMouse = sLastMouse = Vector3.zero;
            sWantedPressed = sPressed = sDown = sUp = false;
            sWantedKeys.Clear(); sKeys.Clear(); sKeysUp.Clear(); sTapped.Clear();
            sTouches = new Touch[0];
            multiTouchEnabled = true;
        }
    }
}
