// Stand-in for the Unity engine's SceneManager and Scene: scenes are not written, so loading one clears the objects that are not kept across loads and reports the new scene.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_name;
        internal int m_buildIndex;

        public string name
        {
            get { return m_name; }
        }

        public int buildIndex
        {
            get { return m_buildIndex; }
        }

        public bool isLoaded
        {
            get { return m_name != null; }
        }

        public bool IsValid()
        {
            return m_name != null;
        }
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public static class SceneManager
    {
        static Scene s_active = new Scene { m_name = "", m_buildIndex = 0 };
        static AsyncOperation s_pendingOperation;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return s_active;
        }

        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            // Unity loads the scene at this build index, but here the index is turned into text
            // and loaded as a scene name.
            LoadSceneAsync(sceneBuildIndex.ToString());
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.s_pendingScene = sceneName;
            s_pendingOperation = new AsyncOperation();
            s_pendingOperation.m_isDone = false;
            return s_pendingOperation;
        }

        internal static void FinishLoad()
        {
            string name = Engine.s_pendingScene;
            Engine.s_pendingScene = null;
            Engine.DestroySceneObjects();
            // Unity reports the scene's index in the build settings, but here each load adds one
            // to the last index.
            s_active = new Scene { m_name = name, m_buildIndex = s_active.m_buildIndex + 1 };
            Time.LevelLoaded();
            AsyncOperation op = s_pendingOperation;
            s_pendingOperation = null;
            if (op != null)
            {
                op.Complete();
            }
            if (sceneLoaded != null)
            {
                sceneLoaded(s_active, LoadSceneMode.Single);
            }
        }
    }
}
