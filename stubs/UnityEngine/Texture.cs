// Stand-in for the Unity engine's Texture, Texture2D, Cubemap and FilterMode.
namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    // Pixels run row by row from the bottom-left; coordinates outside the texture wrap around
    // (repeat mode).
    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// Unity follows the texture's wrapMode, which can also clamp; this stub has no wrapMode
        /// and always repeats.
        /// </summary>
        int Index(int x, int y)
        {
            x %= width; if (x < 0) x += width;
            y %= height; if (y < 0) y += height;
            return y * width + x;
        }

        public Color GetPixel(int x, int y) => pixels[Index(x, y)];
        public void SetPixel(int x, int y, Color color) => pixels[Index(x, y)] = color;
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public Color32[] GetPixels32()
        {
            Color32[] result = new Color32[pixels.Length];
            for (int i = 0; i < pixels.Length; i++) result[i] = pixels[i];
            return result;
        }
    }

    public class Cubemap : Texture
    {
        public Cubemap(int size) { width = size; height = size; }
    }
}
