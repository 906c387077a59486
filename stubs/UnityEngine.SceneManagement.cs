// Stand-in for the Unity engine's scene manager (namespace UnityEngine.SceneManagement), not Unity's code:
// scenes are build indices with no content. The host starts in scene 0; a load finishes on the next frame.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<Scene> loaded = new List<Scene> { new Scene() };
        static readonly List<KeyValuePair<Scene, LoadSceneMode>> loading = new List<KeyValuePair<Scene, LoadSceneMode>>();
        static Scene active = loaded[0];

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!loaded.Contains(scene))
            {
                return false;
            }
            active = scene;
            return true;
        }

        public static void LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            loading.Add(new KeyValuePair<Scene, LoadSceneMode>(new Scene { buildIndex = sceneBuildIndex }, mode));
        }

        /// <summary>
        /// Unloading the active scene makes the first scene still loaded active.
        /// </summary>
        public static void UnloadSceneAsync(Scene scene)
        {
            loaded.Remove(scene);
            if (active.Equals(scene))
            {
                active = loaded.Count > 0 ? loaded[0] : new Scene { buildIndex = -1 };
            }
        }

        /// <summary>
        /// A single load replaces every loaded scene and becomes active; an additive one joins them.
        /// </summary>
        internal static void FinishLoads()
        {
            foreach (KeyValuePair<Scene, LoadSceneMode> load in loading.ToArray())
            {
                loading.Remove(load);
                if (load.Value == LoadSceneMode.Single)
                {
                    loaded.Clear();
                    active = load.Key;
                }
                loaded.Add(load.Key);
                if (sceneLoaded != null)
                {
                    sceneLoaded(load.Key, load.Value);
                }
            }
        }
    }
}
