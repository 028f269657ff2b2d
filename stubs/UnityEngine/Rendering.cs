// Stand-in for the Unity engine (UnityEngine.dll): camera, screen, GL and textures. Nothing is drawn:
// GL and Camera.Render do nothing and ReadPixels leaves the texture blank; EncodeToPNG writes a real PNG.
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720, whereas in Unity it follows the current window or
        /// display.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    // World units are screen pixels; the viewport 0..1 spans the screen.
    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;
        public RenderTexture targetTexture;
        public void Render() { }
        /// <summary>
        /// z passes through unchanged, whereas Unity returns the distance from the camera in z.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
        public Vector3 ViewportToWorldPoint(Vector3 position) { return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z); }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        public Shader shader = new Shader();
        public Material(string contents) { }
        public bool SetPass(int pass) { return true; }
    }

    public static class GL
    {
        public const int LINES = 1;
        public const int QUADS = 7;
        public static void Begin(int mode) { }
        public static void Color(Color c) { }
        public static void Vertex(Vector3 v) { }
        public static void End() { }
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object
    {
        public int width, height;
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
    }

    public class Texture2D : Texture
    {
        readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, png);
            return png.ToArray();
        }
    }
}
