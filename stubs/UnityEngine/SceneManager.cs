// Stand-in for the Unity engine (scene management): scenes are builders registered by name (a stand-in extra);
// LoadScene runs one at the end of the frame, after destroying the root objects not kept by DontDestroyOnLoad.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<string> names = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active = new Scene { buildIndex = -1 };
        static string pending;
        static AsyncOperation pendingOperation;

        /// <summary>Stand-in extra: the scene's builder, which creates its root objects as the scene would hold them.
        /// The build index is the order of registration.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!names.Contains(name)) names.Add(name);
            builders[name] = build;
        }

        public static Scene GetActiveScene() => active;

        /// <summary>Loads the scene at the end of the current frame (the next Engine.Step's, if none is running).</summary>
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return null;
            }
            pending = sceneName;
            return pendingOperation = new AsyncOperation();
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            var name = pending;
            var operation = pendingOperation;
            pending = null;
            foreach (var root in Engine.RootObjects)
                if (!root.m_Keep) Engine.DestroyNow(root);
            active = new Scene { name = name, buildIndex = names.IndexOf(name) };
            Engine.Build(builders[name]);
            operation.isDone = true;
            operation.progress = 1;
        }

        internal static void Clear()
        {
            active = new Scene { buildIndex = -1 };
            pending = null;
        }
    }
}
