// Engine stand-in: the art asset types (Sprite, Texture, Texture2D, Material). Nothing draws here: a sprite or a
// material is a blank named asset; a texture knows its size, and LoadImage reads it from the PNG header.
namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32 = 5,
        RGB24 = 3,
        RGBA32 = 4
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }

        public virtual int height { get; protected set; }
    }

    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        private Texture2D() : this(0, 0)
        {
        }

        public TextureFormat format { get; private set; }

        /// <summary>Takes a PNG image: its size from the header; false (texture unchanged) when the data is no PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || data.Length < 24 || !System.Linq.Enumerable.SequenceEqual(System.Linq.Enumerable.Take(data, 8), signature))
            {
                return false;
            }
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }
}
