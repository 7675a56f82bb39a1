// Stand-in for Unity's SceneManager: a scene is a builder the start program registers under the scene's name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public Scene(string name) { this.name = name; }
        public string name { get; }
        public bool isLoaded => name == Engine.ActiveScene;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        static string s_pending;
        static AsyncOperation s_pendingOp;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The start program's builder for a scene: it makes that scene's root objects.</summary>
        public static void RegisterScene(string name, Action build) => s_builders[name] = build;

        public static Scene GetActiveScene() => new Scene(Engine.ActiveScene);

        // As in Unity, the load happens at the start of the next frame.
        public static void LoadScene(string sceneName) { s_pending = sceneName; s_pendingOp = null; }
        /// <summary>
        /// The mode is ignored here, so Additive also clears the scene's roots, unlike Unity, which
        /// keeps loaded scenes on an additive load.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            s_pending = sceneName;
            s_pendingOp = new AsyncOperation();
            return s_pendingOp;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName);

        internal static void Reset() { s_pending = null; s_pendingOp = null; }

        internal static void RunPendingLoad()
        {
            if (s_pending == null) return;
            // Progress climbs 0.3 per call up to 0.9 here, not with real loading as in Unity.
            if (s_pendingOp != null && s_pendingOp.progress < 0.9f) { s_pendingOp.progress = Mathf.Min(0.9f, s_pendingOp.progress + 0.3f); return; }
            if (s_pendingOp != null && !s_pendingOp.allowSceneActivation) return;
            string name = s_pending;
            AsyncOperation op = s_pendingOp;
            s_pending = null; s_pendingOp = null;
            Load(name);
            op?.Finish();
        }

        static void Load(string name)
        {
            foreach (GameObject root in Engine.SceneRoots())
                if (root.m_scene != Engine.DontDestroyScene) Engine.DestroyNow(root);
            Engine.ActiveScene = name;
            Time.LevelLoaded();
            Debug.Log("[engine] scene loaded: " + name);
            s_builders.TryGetValue(name, out Action build);
            Engine.BuildScene(build);
            sceneLoaded?.Invoke(new Scene(name), LoadSceneMode.Single);
        }
    }
}
