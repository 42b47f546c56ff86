// The start's work, shared by Program and the tests: boot, the input commands, the status line.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class GameHost
    {
        // The first scene: the one Unity opens at launch (host/scenes/State_Init.json).
        public const string FirstScene = "State_Init";
        // Frames a swipe's move takes.
        const int SwipeFrames = 6;

        // Starts the game with its save in dataPath; steps until the boot scene has handed over, or maxFrames.
        public static void Boot(string dataPath, int maxFrames = 300)
        {
            Engine.Reset();
            ResetStatics();
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            Engine.SceneBuilder = Scenes.Build;
            Engine.LoadScene(FirstScene);
            for (int i = 0; i < maxFrames && SceneName == FirstScene; i++) Engine.Step();
            Engine.Step(30);
        }

        // A new start of the program within this process (the tests boot many times): the game's static state
        // (singletons, caches) back to what the process starts with.
        static void ResetStatics()
        {
            foreach (Type t in typeof(AppManager).Assembly.GetTypes())
            {
                if (t.IsGenericTypeDefinition) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                if (t.TypeInitializer != null) RunTypeInitializer(t.TypeInitializer);
            }
            typeof(ClassSingleton<FBSocialProvider>).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        // Reflection's Invoke does not run a type initializer twice; a call from IL does.
        static void RunTypeInitializer(ConstructorInfo cctor)
        {
            DynamicMethod run = new DynamicMethod("cctor", null, Type.EmptyTypes, typeof(GameHost).Module, true);
            ILGenerator il = run.GetILGenerator();
            il.Emit(OpCodes.Call, cctor);
            il.Emit(OpCodes.Ret);
            ((Action)run.CreateDelegate(typeof(Action)))();
        }

        public static string SceneName => SceneManager.GetActiveScene().name;

        public static string Status()
        {
            Dialog dialog = AppManager.mCurrentActiveDialog;
            return "scene: " + SceneName + " | dialog: " + (dialog != null ? dialog.name : "none");
        }

        // One command line; false on quit.
        public static bool Run(string line)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (w[0])
            {
                case "quit":
                    return false;
                case "frames":
                    Engine.Step(int.Parse(w[1]));
                    break;
                case "key":
                    if (w.Length < 2 || w[1] != "escape") Console.WriteLine("unknown key");
                    else
                    {
                        Input.PressKey(KeyCode.Escape);
                        Engine.Step(2);
                    }
                    break;
                case "tap":
                    GameObject go = Engine.Find(line.Trim().Substring(3).Trim());
                    if (go == null || !go.activeInHierarchy) Console.WriteLine("no active object at that path");
                    else Tap(go);
                    break;
                case "swipe":
                    float[] p = new float[4];
                    for (int i = 0; i < 4; i++) p[i] = float.Parse(w[i + 1], CultureInfo.InvariantCulture);
                    Swipe(new Vector2(p[0], p[1]), new Vector2(p[2], p[3]));
                    break;
                default:
                    Console.WriteLine("commands: tap <path> | swipe <x1> <y1> <x2> <y2> | key escape | frames <n> | quit");
                    break;
            }
            return true;
        }

        // A tap on an object: its pointer click handlers (Button.onClick among them), else Unity's mouse messages.
        public static void Tap(GameObject go)
        {
            PointerEventData data = new PointerEventData(EventSystem.current) { position = Input.mousePosition, clickCount = 1, pointerEnter = go };
            IPointerClickHandler[] handlers = go.GetComponents<IPointerClickHandler>();
            foreach (IPointerClickHandler h in handlers) h.OnPointerClick(data);
            if (handlers.Length == 0)
            {
                Engine.Send(go, "OnMouseDown");
                Engine.Step();
                Engine.Send(go, "OnMouseUp");
                Engine.Send(go, "OnMouseUpAsButton");
            }
            Engine.Step(2);
        }

        // Press at from, move to to and release, in screen pixels over frames; the collider under the press gets
        // OnMouseDown, OnMouseDrag and OnMouseUp as in Unity.
        public static void Swipe(Vector2 from, Vector2 to)
        {
            GameObject pressed = ColliderAt(from);
            Input.SetMouse(from, true);
            Engine.Step();
            if (pressed != null) Engine.Send(pressed, "OnMouseDown");
            for (int i = 1; i <= SwipeFrames; i++)
            {
                Input.SetMouse(Vector2.Lerp(from, to, i / (float)SwipeFrames), true);
                Engine.Step();
                if (pressed != null && pressed) Engine.Send(pressed, "OnMouseDrag");
            }
            Input.SetMouse(to, false);
            Engine.Step();
            if (pressed != null && pressed) Engine.Send(pressed, "OnMouseUp");
            Engine.Step(2);
        }

        static GameObject ColliderAt(Vector2 screen)
        {
            if (Camera.main == null) return null;
            Vector3 world = Camera.main.ScreenToWorldPoint(screen);
            Collider2D[] hits = Physics2D.OverlapCircleAll(world, 0.01f);
            return hits.Length > 0 ? hits[0].gameObject : null;
        }

        // The player leaves the game: Unity pauses the app (OnApplicationPause(true) to every object), then it ends.
        public static void Quit()
        {
            foreach (GameObject root in Engine.RootObjects()) Pause(root.transform);
            PlayerPrefs.Save();
        }

        static void Pause(Transform t)
        {
            Engine.Send(t.gameObject, "OnApplicationPause", true);
            foreach (Transform child in t) Pause(child);
        }
    }
}
