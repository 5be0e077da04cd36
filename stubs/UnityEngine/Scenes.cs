// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are built by the host's scene table
// (scene name -> a method that makes its root objects); a load finishes on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal sealed class Data
        {
            public string Name;
            public bool IsLoaded;
        }

        internal readonly Data m_Data;

        internal Scene(Data data) { m_Data = data; }

        public string name => m_Data?.Name;
        public bool isLoaded => m_Data != null && m_Data.IsLoaded;

        public GameObject[] GetRootGameObjects()
        {
            Data d = m_Data;
            return StandInPlayer.s_Objects.Where(g => !g.m_Destroyed && g.transform.parent == null && g.m_Scene == d).ToArray();
        }
    }

    public static class SceneManager
    {
        /// <summary>The host's scene table: a scene's name and the method that builds its root objects.</summary>
        public static readonly Dictionary<string, Action> SceneTable = new Dictionary<string, Action>();

        internal static readonly Scene.Data s_DontDestroy = new Scene.Data { Name = "DontDestroyOnLoad", IsLoaded = true };
        internal static Scene.Data s_Active = new Scene.Data { Name = "", IsLoaded = true };
        internal static Scene.Data s_Loading;
        static readonly List<Scene.Data> s_Scenes = new List<Scene.Data>();

        internal static void Reset()
        {
            s_Scenes.Clear();
            s_Active = new Scene.Data { Name = "", IsLoaded = true };
            s_Loading = null;
        }

        public static Scene GetSceneByName(string name) => new Scene(s_Scenes.FirstOrDefault(s => s.Name == name));

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) throw new ArgumentException("SceneManager.SetActiveScene failed; scene is not loaded");
            s_Active = scene.m_Data;
            return true;
        }

        /// <summary>
        /// Builds the scene at once, before the call returns, and an unknown name throws from the
        /// table lookup; Unity's LoadScene finishes the load on the next frame and logs an error
        /// for a scene not in the build settings.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Build(sceneName, mode);

        /// <summary>Builds the scene on the next frame: its objects awake, and the operation is done.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!SceneTable.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation();
            StandInPlayer.s_FrameStart.Add(() => { Build(sceneName, mode); op.Complete(); });
            return op;
        }

        static void Build(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (Scene.Data s in s_Scenes.ToArray()) Unload(s);
            var data = new Scene.Data { Name = sceneName, IsLoaded = true };
            s_Scenes.Add(data);
            if (s_Scenes.Count == 1 || mode == LoadSceneMode.Single) s_Active = data;
            s_Loading = data;
            try
            {
                SceneTable[sceneName]();
            }
            finally
            {
                s_Loading = null;
            }
            GameObject[] roots = new Scene(data).GetRootGameObjects();
            foreach (GameObject root in roots) BlankScene.FillHierarchy(root);
            foreach (GameObject root in roots) StandInPlayer.Awaken(root);
        }

        /// <summary>
        /// The scene's objects are destroyed at once and the operation comes back already done,
        /// whereas Unity unloads over later frames.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Scene.Data data = s_Scenes.FirstOrDefault(s => s.Name == sceneName);
            if (data == null) return null;
            Unload(data);
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene) => UnloadSceneAsync(scene.name);

        static void Unload(Scene.Data data)
        {
            foreach (GameObject root in new Scene(data).GetRootGameObjects()) StandInPlayer.DestroyNow(root);
            data.IsLoaded = false;
            s_Scenes.Remove(data);
            if (s_Active == data) s_Active = s_Scenes.FirstOrDefault() ?? new Scene.Data { Name = "", IsLoaded = true };
        }
    }
}
