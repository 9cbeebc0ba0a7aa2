// Stand-in for UnityEngine's textures, renderers, particles and immediate-mode GUI: members kept, nothing drawn (GUI keeps the last frame's texts).
using System.Collections.Generic;
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4,
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
    }

    public partial class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        /// <summary>
        /// In this stub EncodeToPNG always returns an empty array and ReadPixels and Apply do
        /// nothing, unlike Unity, which copies pixels and returns PNG bytes.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            return new byte[0];
        }
    }

    public partial class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
    }

    public partial class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public partial class TrailRenderer : Renderer
    {
    }

    public partial class ParticleSystem : Component
    {
    }

    public partial class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public partial class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    public static partial class GUI
    {
        /// <summary>The texts the last frame's OnGUI calls drew (nothing is drawn; the host's show prints them).</summary>
        public static readonly List<string> drawnTexts = new List<string>();

        /// <summary>
        /// Nothing is drawn here; position and style are ignored, and only the text is kept.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
            Draw(text);
        }

        public static void Box(Rect position, string text)
        {
            Draw(text);
        }

        static void Draw(string text)
        {
            if (!string.IsNullOrEmpty(text))
                drawnTexts.Add(text);
        }
    }

    public static partial class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
