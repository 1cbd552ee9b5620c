// Stand-in for Unity's Resources and TextAsset (engine stand-in; not Unity's source).
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Text of a resource file.
    /// </summary>
    public class TextAsset : Object
    {
        /// <summary>
        /// The file's text.
        /// </summary>
        public string text { get; internal set; }
    }

    /// <summary>
    /// Loads what lies under Application.dataPath/Resources, and the prefabs the Player registers.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// The resource at that path (without extension), or null when absent.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(Application.dataPath, "Resources", path);
            if (typeof(T) == typeof(GameObject))
            {
                GameObject prefab;
                return World.Prefabs.TryGetValue(path, out prefab) ? prefab as T : null;
            }

            if (typeof(T) == typeof(AudioClip))
            {
                return File.Exists(file + ".wav") ? AudioClip.FromWave(file + ".wav") as T : null;
            }

            var textFile = new[] { ".xml", ".txt" }.Select(e => file + e).FirstOrDefault(File.Exists);
            return textFile == null ? null : new TextAsset { name = Path.GetFileNameWithoutExtension(textFile), text = File.ReadAllText(textFile) } as T;
        }

        /// <summary>
        /// Every clip in a resource folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(Application.dataPath, "Resources", path);
            if (!Directory.Exists(folder))
            {
                return new T[0];
            }

            return Directory.GetFiles(folder, "*.wav").OrderBy(f => f).Select(f => AudioClip.FromWave(f) as T).ToArray();
        }
    }
}
