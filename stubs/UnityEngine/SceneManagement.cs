// Stand-in for Unity's SceneManager (engine stand-in; not Unity's source).
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A scene of the build settings.
    /// </summary>
    public struct Scene
    {
        /// <summary>
        /// Name of the scene.
        /// </summary>
        public string name { get; internal set; }

        /// <summary>
        /// Index in the build settings.
        /// </summary>
        public int buildIndex { get; internal set; }
    }

    /// <summary>
    /// Loads the scenes of the build settings at the next frame.
    /// </summary>
    public static class SceneManager
    {
        /// <summary>
        /// Number of scenes in the build settings.
        /// </summary>
        public static int sceneCountInBuildSettings
        {
            get { return World.Scenes.Count; }
        }

        /// <summary>
        /// The loaded scene.
        /// </summary>
        public static Scene GetActiveScene()
        {
            var index = World.ActiveScene;
            return new Scene { buildIndex = index, name = index < 0 ? string.Empty : World.Scenes[index].Key };
        }

        /// <summary>
        /// Loads a scene by index at the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            World.PendingScene = sceneBuildIndex;
        }

        /// <summary>
        /// Loads a scene by name at the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            LoadScene(World.Scenes.FindIndex(s => s.Key == sceneName));
        }

        /// <summary>
        /// Loads a scene by index; the operation is done once it is loaded.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            World.PendingOperation = new AsyncOperation();
            return World.PendingOperation;
        }

        /// <summary>
        /// Loads a scene by name; the operation is done once it is loaded.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(World.Scenes.FindIndex(s => s.Key == sceneName));
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// A scene load in progress.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Whether the load has happened.
        /// </summary>
        public bool isDone { get; internal set; }
    }
}
