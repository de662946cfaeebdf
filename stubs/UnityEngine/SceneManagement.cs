// Engine stand-in: UnityEngine.SceneManagement. There are no scene files: the host registers, for each scene name,
// a builder that creates that scene's root objects. Loading drops the roots not kept by DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly List<KeyValuePair<string, Action>> builders = new List<KeyValuePair<string, Action>>();
        private static Scene active;
        private static string pendingScene;
        private static SceneLoad pendingOperation;

        /// <summary>Stand-in only: the host says which root objects a scene holds by a builder that creates them.</summary>
        public static void RegisterScene(string name, Action builder)
        {
            builders.RemoveAll(b => b.Key == name);
            builders.Add(new KeyValuePair<string, Action>(name, builder));
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            if (Engine.InFrame)
            {
                pendingScene = sceneName;
            }
            else
            {
                // Outside a frame the scene is built at once, whereas Unity always finishes
                // LoadScene in the next frame.
                LoadNow(sceneName);
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new SceneLoad(sceneName);
            Engine.AddOperation(op);
            return op;
        }

        internal static void FinishPendingLoad()
        {
            string name = pendingScene;
            pendingScene = null;
            if (name != null)
            {
                LoadNow(name);
            }
            if (pendingOperation != null)
            {
                SceneLoad op = pendingOperation;
                pendingOperation = null;
                LoadNow(op.sceneName);
                op.Done();
            }
        }

        private static void LoadNow(string sceneName)
        {
            int index = builders.FindIndex(b => b.Key == sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject root in Engine.RootObjects().Where(r => !r.keptOnLoad))
            {
                Engine.DestroyNow(root);
            }
            active = new Scene { name = sceneName, buildIndex = index };
            Time.timeSinceLevelLoad = 0f;
            builders[index].Value();
        }

        private sealed class SceneLoad : AsyncOperation
        {
            internal readonly string sceneName;

            public SceneLoad(string sceneName)
            {
                this.sceneName = sceneName;
            }

            protected internal override void Step()
            {
                if (progress < 0.9f)
                {
                    progress = Mathf.Min(0.9f, progress + 0.3f);
                }
                else if (allowSceneActivation && pendingOperation == null && !isDone)
                {
                    pendingOperation = this;
                }
            }

            internal void Done()
            {
                Complete();
            }
        }
    }
}
