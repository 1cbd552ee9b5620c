// Stand-in for Unity's rendering types: cameras, renderers, materials, textures, particles; no pixels are drawn (engine stand-in; not Unity's source).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
    /// <summary>
    /// A camera; the main one is the enabled camera tagged MainCamera.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// The enabled camera on an active object tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                return World.Objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
                    .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        /// <summary>
        /// Texture the camera renders into, or null for the screen.
        /// </summary>
        public RenderTexture targetTexture { get; set; }

        /// <summary>
        /// Renders the camera (nothing is drawn here).
        /// </summary>
        public void Render()
        {
        }
    }

    /// <summary>
    /// A UI canvas.
    /// </summary>
    public class Canvas : Behaviour
    {
    }

    /// <summary>
    /// Colours and numbers of a shader, by property name.
    /// </summary>
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>
        /// The "_Color" property.
        /// </summary>
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        /// <summary>
        /// Sets a colour property.
        /// </summary>
        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        /// <summary>
        /// A colour property (white when unset).
        /// </summary>
        public Color GetColor(string name)
        {
            Color value;
            return colors.TryGetValue(name, out value) ? value : Color.white;
        }

        /// <summary>
        /// Sets a number property.
        /// </summary>
        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        /// <summary>
        /// A number property (0 when unset).
        /// </summary>
        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }
    }

    /// <summary>
    /// Draws an object with its materials.
    /// </summary>
    public class Renderer : Component
    {
        /// <summary>
        /// Whether it draws.
        /// </summary>
        public bool enabled { get; set; } = true;

        /// <summary>
        /// The materials.
        /// </summary>
        public Material[] materials { get; set; } = { new Material() };

        /// <summary>
        /// The first material.
        /// </summary>
        public Material material
        {
            get { return materials[0]; }
            set { materials[0] = value; }
        }
    }

    /// <summary>
    /// Draws a mesh.
    /// </summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// Draws a line through its positions.
    /// </summary>
    public class LineRenderer : Renderer
    {
        private readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();

        /// <summary>
        /// Sets a point of the line.
        /// </summary>
        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    /// <summary>
    /// 3D text.
    /// </summary>
    public class TextMesh : Component
    {
        /// <summary>
        /// The text shown.
        /// </summary>
        public string text { get; set; } = string.Empty;
    }

    /// <summary>
    /// A particle effect: playing or stopped, with its duration.
    /// </summary>
    public class ParticleSystem : Component
    {
        /// <summary>
        /// Length of one cycle in seconds.
        /// </summary>
        public float duration { get; set; } = 5f;

        /// <summary>
        /// Whether it is playing.
        /// </summary>
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Starts emitting.
        /// </summary>
        public void Play(bool withChildren = true)
        {
            isPlaying = true;
        }

        /// <summary>
        /// Stops emitting.
        /// </summary>
        public void Stop(bool withChildren = true)
        {
            isPlaying = false;
        }
    }

    /// <summary>
    /// Pixel formats.
    /// </summary>
    public enum TextureFormat
    {
        RGB24 = 3, RGBA32 = 4
    }

    /// <summary>
    /// A texture of some size.
    /// </summary>
    public class Texture : Object
    {
        /// <summary>
        /// Width in pixels.
        /// </summary>
        public int width { get; protected set; }

        /// <summary>
        /// Height in pixels.
        /// </summary>
        public int height { get; protected set; }
    }

    /// <summary>
    /// A texture a camera renders into.
    /// </summary>
    public class RenderTexture : Texture
    {
        /// <summary>
        /// A render texture of that size.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The texture that ReadPixels reads.
        /// </summary>
        public static RenderTexture active { get; set; }
    }

    /// <summary>
    /// A texture in memory (blank: nothing is rendered here).
    /// </summary>
    public class Texture2D : Texture
    {
        private readonly byte[] pixels;

        /// <summary>
        /// A blank RGB texture.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        /// <summary>
        /// Reads the active render texture (blank here).
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        /// <summary>
        /// The texture as a PNG file.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            using (var stream = new MemoryStream())
            {
                new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, stream);
                return stream.ToArray();
            }
        }
    }
}
