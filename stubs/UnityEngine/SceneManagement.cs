// Stand-in for the Unity engine (not Unity's code): scenes from the build settings, loaded at the
// start of the next frame, and held back behind an async load that may not activate yet, as in
// Unity; sceneLoaded is where a host builds the new scene's objects.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active = Make(0);
        static int pending = -1;
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        static Scene Make(int index) => new Scene
        {
            buildIndex = index,
            name = index >= 0 && index < Settings.Scenes.Count ? Settings.Scenes[index] : null
        };

        static int IndexOf(string name)
        {
            int index = Settings.Scenes.IndexOf(name);
            if (index < 0) Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return index;
        }

        public static Scene GetActiveScene() => active;

        public static Scene GetSceneByName(string name) => name == active.name ? active : new Scene { buildIndex = -1 };

        public static void LoadScene(string sceneName) => LoadScene(IndexOf(sceneName));

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < Settings.Scenes.Count) pending = sceneBuildIndex;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(IndexOf(sceneName));

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation { sceneIndex = sceneBuildIndex };
            if (sceneBuildIndex >= 0 && sceneBuildIndex < Settings.Scenes.Count) loading.Add(op);
            return op;
        }

        internal static void LoadPending()
        {
            AsyncOperation ready = loading.Find(op => op.allowSceneActivation);
            if (ready != null)
            {
                loading.Remove(ready);
                ready.isDone = true;
                pending = ready.sceneIndex;
            }
            else if (loading.Count > 0) return;
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            World.UnloadScene();
            active = Make(index);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = Make(0);
            pending = -1;
            loading.Clear();
            sceneLoaded = null;
        }
    }
}
