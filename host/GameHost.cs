// The start's work, shared by Program and the tests: boot, the input commands, the status line.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Firebase.Database;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class GameHost
    {
        // The first scene: the one Unity opens at launch (host/scenes/State_Init.json).
        public const string FirstScene = "State_Init";
        // Frames a swipe's move takes.
        const int SwipeFrames = 6;

        // Starts the game with its save in dataPath and the Firebase server's tree in the JSON file server (null: in memory,
        // empty); steps until the boot scene has handed over, or maxFrames.
        public static void Boot(string dataPath, string server = null, int maxFrames = 300)
        {
            // Boot can run many times in one process, so the engine and the game's statics are
            // both cleared before anything of the new run starts.
            Engine.Reset();
            ResetStatics();
            // The database is open before the first scene loads; a null server gives an empty tree
            // in memory.
            FirebaseDatabase.DefaultInstance.Open(server);
            // CreateDirectory does nothing if the folder exists, so a second boot on the same save
            // keeps its files.
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            Engine.SceneBuilder = Scenes.Build;
            Engine.LoadScene(FirstScene);
            // Stops as soon as the active scene is no longer the first scene; a boot that never
            // hands over ends after maxFrames without an error.
            for (int i = 0; i < maxFrames && SceneName == FirstScene; i++) Engine.Step();
            // Thirty more frames let the scene that took over run its first frames before a
            // command is read.
            Engine.Step(30);
        }

        // A new start of the program within this process (the tests boot many times): the game's static state
        // (singletons, caches) back to what the process starts with.
        static void ResetStatics()
        {
            foreach (Type t in typeof(AppManager).Assembly.GetTypes())
            {
                // Static fields of an open generic type cannot be set. The closed
                // ClassSingleton<FBSocialProvider> is not listed by GetTypes either, so its field
                // is cleared below.
                if (t.IsGenericTypeDefinition) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                // Running the initializer again puts back the field initializers, readonly ones
                // included.
                if (t.TypeInitializer != null) RunTypeInitializer(t.TypeInitializer);
            }
            // The name must match the private field of ClassSingleton<T>, or GetField returns null
            // and this line throws.
            typeof(ClassSingleton<FBSocialProvider>).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        // Reflection's Invoke does not run a type initializer twice; a call from IL does.
        static void RunTypeInitializer(ConstructorInfo cctor)
        {
            // The last argument skips visibility checks, so the IL may call a private static
            // constructor.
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
            // A dialog is named by its root object; "none" when no dialog is active.
            return "scene: " + SceneName + " | dialog: " + (dialog != null ? dialog.transform.root.name : "none");
        }

        // One command line; false on quit (the command, or the game's Application.Quit).
        public static bool Run(string line)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (w[0])
            {
                case "quit":
                    return false;
                case "frames":
                    if (w.Length < 2 || !int.TryParse(w[1], out int n)) Console.WriteLine("usage: frames <n>");
                    else Engine.Step(n);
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
                    // The path is taken from the raw line, not from w, so a path with spaces stays
                    // whole.
                    GameObject go = Engine.Find(line.Trim().Substring(3).Trim());
                    if (go == null || !go.activeInHierarchy) Console.WriteLine("no active object at that path");
                    else Tap(go);
                    break;
                case "type":
                    // "type <path> <text>": the text is the rest of the line after the path and one space.
                    string[] pt = line.TrimStart().Substring(4).TrimStart().Split(' ', 2);
                    InputField field = Engine.Find(pt[0])?.GetComponent<InputField>();
                    if (field == null || !field.gameObject.activeInHierarchy) Console.WriteLine("no active input field at that path");
                    else TypeText(field, pt.Length > 1 ? pt[1] : "");
                    break;
                case "swipe":
                    float[] p = new float[4];
                    bool ok = w.Length >= 5;
                    // Invariant culture, so "1.5" parses the same on every machine. Thousands
                    // separators are allowed ("1,080" is 1080).
                    for (int i = 0; ok && i < 4; i++) ok = float.TryParse(w[i + 1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out p[i]);
                    int sf = SwipeFrames;
                    // An optional sixth word gives the frame count; words after it are ignored.
                    if (ok && w.Length > 5) ok = int.TryParse(w[5], out sf);
                    if (!ok) Console.WriteLine("usage: swipe <x1> <y1> <x2> <y2> [frames]");
                    else Swipe(new Vector2(p[0], p[1]), new Vector2(p[2], p[3]), sf);
                    break;
                default:
                    Console.WriteLine("commands: tap <path> | type <path> <text> | swipe <x1> <y1> <x2> <y2> [frames] | key escape | frames <n> | quit");
                    break;
            }
            // Checked after every command, so the game's own Application.Quit also ends the loop.
            return !Application.quitRequested;
        }

        // A tap on an object: its pointer click handlers (Button.onClick among them), else Unity's mouse messages.
        public static void Tap(GameObject go)
        {
            // The pointer position is the current mouse position, not the object's.
            PointerEventData data = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
            IPointerClickHandler[] handlers = go.GetComponents<IPointerClickHandler>();
            foreach (IPointerClickHandler h in handlers) h.OnPointerClick(data);
            // Only handlers on the object itself count, not its parents; without any, it gets the
            // mouse messages.
            if (handlers.Length == 0)
            {
                Engine.Send(go, "OnMouseDown");
                // One frame between down and up, as in a real click.
                Engine.Step();
                Engine.Send(go, "OnMouseUp");
                Engine.Send(go, "OnMouseUpAsButton");
            }
            Engine.Step(2);
        }

        // A player types into a field: the tap selects it, the text replaces its text (onValueChanged), the edit ends (onEndEdit).
        public static void TypeText(InputField field, string text)
        {
            Tap(field.gameObject);
            // If the tap left the field unfocused, the text is not set.
            if (!field.isFocused)
            {
                Console.WriteLine("the field takes no input");
                return;
            }
            field.text = text;
            field.DeactivateInputField();
            Engine.Step(2);
        }

        // Press at from, move to to over frames (a slow swipe: more) and release, in screen pixels; the collider under the
        // press gets OnMouseDown, OnMouseDrag and OnMouseUp as in Unity, unless a UI object there takes the press and the drag.
        public static void Swipe(Vector2 from, Vector2 to, int frames = SwipeFrames)
        {
            GameObject ui = UIAt(from);
            // A UI object under the press, or a parent of it, with a down or drag handler takes
            // the whole swipe, and colliders get nothing.
            if (HandlerOf<IPointerDownHandler>(ui) != null || HandlerOf<IDragHandler>(ui) != null)
            {
                DragUI(ui, from, to, frames);
                return;
            }
            GameObject pressed = ColliderAt(from);
            Input.SetMouse(from, true);
            // The press is visible to Input one frame before OnMouseDown.
            Engine.Step();
            if (pressed != null) Engine.Send(pressed, "OnMouseDown");
            for (int i = 1; i <= frames; i++)
            {
                // Positions are i/frames of the way. With 6 frames they are 1/6 … 6/6, so the last
                // move lands exactly on to.
                Input.SetMouse(Vector2.Lerp(from, to, i / (float)frames), true);
                Engine.Step();
                // The Unity bool test stops the messages once the pressed object is destroyed
                // mid-swipe.
                if (pressed != null && pressed) Engine.Send(pressed, "OnMouseDrag");
            }
            Input.SetMouse(to, false);
            Engine.Step();
            if (pressed != null && pressed) Engine.Send(pressed, "OnMouseUp");
            Engine.Step(2);
        }

        // Unity's input module for a press on the UI: pointer down, begin drag and drag from the first move (pointer exit and
        // enter as the touch moves over other objects), then pointer up, drop on the UI object under the release, end drag
        // and, the touch lifted, pointer exit; its EventSystem runs before the game's Updates.
        static void DragUI(GameObject pressed, Vector2 from, Vector2 to, int frames)
        {
            // pointerEnter starts at the pressed object, so the first Hover exits from it.
            PointerEventData data = new PointerEventData(EventSystem.current) { position = from, pressPosition = from, pointerEnter = pressed };
            Input.SetMouse(from, true);
            Execute<IPointerDownHandler>(pressed, h => h.OnPointerDown(data));
            Engine.Step();
            // The drag goes to the nearest object up from the pressed one with a drag handler.
            // With none it is null, and the drag calls do nothing.
            data.pointerDrag = HandlerOf<IDragHandler>(pressed);
            for (int i = 1; i <= frames; i++)
            {
                Vector2 p = Vector2.Lerp(from, to, i / (float)frames);
                // delta is taken before position moves. From (0,0) to (60,0) in 6 frames, each
                // frame's delta is (10,0).
                data.delta = p - data.position;
                data.position = p;
                Input.SetMouse(p, true);
                if (i == 1) Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
                Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
                Hover(data, UIAt(p));
                Engine.Step();
            }
            Input.SetMouse(to, false);
            Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
            // The drop goes to what is under the release point, which can differ from the pressed
            // object.
            Execute<IDropHandler>(UIAt(to), h => h.OnDrop(data));
            Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            Hover(data, null);
            Engine.Step(3);
        }

        // The pointer now over another object: exit to the old one's handler, enter to the new one's (not when they are the same).
        static void Hover(PointerEventData data, GameObject over)
        {
            if (over == data.pointerEnter) return;
            GameObject exit = HandlerOf<IPointerExitHandler>(data.pointerEnter), enter = HandlerOf<IPointerEnterHandler>(over);
            data.pointerEnter = over;
            // pointerEnter is updated even when both land on the same handler object, and then no
            // exit or enter pair is sent.
            if (exit == enter) return;
            Execute<IPointerExitHandler>(exit, h => h.OnPointerExit(data));
            Execute<IPointerEnterHandler>(enter, h => h.OnPointerEnter(data));
        }

        // The nearest object up from go with a T handler, as Unity's ExecuteEvents.GetEventHandler; its handlers get the call.
        static GameObject HandlerOf<T>(GameObject go) where T : IEventSystemHandler
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
                foreach (Component c in t.gameObject.GetComponents<Component>())
                    if (c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)) return t.gameObject;
            return null;
        }

        static void Execute<T>(GameObject go, Action<T> call) where T : IEventSystemHandler
        {
            // The call goes to the handler object found up the hierarchy, so a press on a child
            // image reaches its parent's handler.
            go = HandlerOf<T>(go);
            if (go == null) return;
            foreach (Component c in go.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) call(h);
        }

        // The UI object under a screen point, as Unity's GraphicRaycaster: the last drawn active Graphic that is a raycast
        // target, on the root canvas with the highest sorting order. A root canvas covers the screen, laid out in pixels
        // from the screen's centre.
        static GameObject UIAt(Vector2 screen)
        {
            // On a 1080×1920 screen, the pixel (540,960) becomes (0,0).
            Vector3 point = new Vector3(screen.x - Screen.width / 2f, screen.y - Screen.height / 2f, 0f);
            GameObject hit = null;
            int order = int.MinValue;
            foreach (GameObject root in Engine.RootObjects())
            {
                Canvas canvas = root.GetComponent<Canvas>();
                // Canvases below the best order so far are skipped. An equal order met later can
                // still replace the hit.
                if (canvas == null || !root.activeInHierarchy || canvas.sortingOrder < order) continue;
                GameObject top = GraphicAt(root.transform, root.transform, point);
                if (top == null) continue;
                hit = top;
                // The order is only raised by a canvas where a graphic was hit.
                order = canvas.sortingOrder;
            }
            return hit;
        }

        static GameObject GraphicAt(Transform root, Transform t, Vector3 point)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            // An inactive object, or a CanvasGroup that does not block raycasts, removes its whole
            // subtree.
            if (!t.gameObject.activeInHierarchy || (group != null && !group.blocksRaycasts)) return null;
            GameObject hit = null;
            Graphic graphic = t.GetComponent<Graphic>();
            if (graphic != null && graphic.enabled && graphic.raycastTarget && t is RectTransform rt)
            {
                Rect r = rt.rect;
                // Both corners go into the root canvas's space; Min and Max below handle flipped
                // or negative scales.
                Vector3 a = root.InverseTransformPoint(rt.TransformPoint(new Vector3(r.xMin, r.yMin, 0f)));
                Vector3 b = root.InverseTransformPoint(rt.TransformPoint(new Vector3(r.xMax, r.yMax, 0f)));
                if (point.x >= Math.Min(a.x, b.x) && point.x <= Math.Max(a.x, b.x) && point.y >= Math.Min(a.y, b.y) && point.y <= Math.Max(a.y, b.y))
                    hit = t.gameObject;
            }
            // Children after their parent, later siblings after earlier ones: the last hit in
            // drawing order wins.
            foreach (Transform child in t) hit = GraphicAt(root, child, point) ?? hit;
            return hit;
        }

        static GameObject ColliderAt(Vector2 screen)
        {
            if (Camera.main == null) return null;
            Vector3 world = Camera.main.ScreenToWorldPoint(screen);
            // As Unity's ray from the camera: the collider nearest to it.
            Collider2D hit = null;
            // The tiny circle stands for a point.
            foreach (Collider2D c in Physics2D.OverlapCircleAll(world, 0.01f))
                if (hit == null || c.transform.position.z < hit.transform.position.z) hit = c;
            return hit != null ? hit.gameObject : null;
        }

        // The player leaves the game: Unity pauses the app (OnApplicationPause(true) to every object), then it ends.
        public static void Quit()
        {
            // Every object gets the pause, depth first, before PlayerPrefs are written.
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
