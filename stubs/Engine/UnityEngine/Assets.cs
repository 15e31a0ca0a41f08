// Stand-in for the Unity engine's assets: TextAsset with its bytes, and blank Sprite, Material,
// Texture and Texture2D (nothing is drawn here).
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; private set; }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public enum TextureWrapMode
    {
        Repeat,
        Clamp
    }

    public class Texture : Object
    {
        public TextureWrapMode wrapMode;
    }

    public class Texture2D : Texture
    {
        private readonly Color[] _pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public int width { get; private set; }
        public int height { get; private set; }

        public void SetPixel(int x, int y, Color color)
        {
            _pixels[x + y * width] = color;
        }

        public void Apply()
        {
        }
    }
}
