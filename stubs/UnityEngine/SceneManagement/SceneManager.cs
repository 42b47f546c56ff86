// Stand-in for UnityEngine.SceneManagement: scenes are built by the host (Engine.SceneBuilder); loads finish at the end of a frame.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single here; Unity also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal readonly int handle;
        readonly string mName;

        internal Scene(int handle, string name)
        {
            this.handle = handle;
            mName = name;
        }

        public string name => mName;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => Engine.sActiveScene;

        // Unity loads it on the next frame: here at the end of the current one.
        public static void LoadScene(string sceneName) =>
            Engine.RequestLoad(sceneName, new AsyncOperation { mSync = true });

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestLoad(sceneName, op);
            return op;
        }

        internal static void RaiseSceneLoaded(Scene scene)
        {
            if (sceneLoaded == null) return;
            foreach (Delegate d in sceneLoaded.GetInvocationList())
            {
                try { ((UnityAction<Scene, LoadSceneMode>)d)(scene, LoadSceneMode.Single); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void ClearHandlers() => sceneLoaded = null;
    }
}
