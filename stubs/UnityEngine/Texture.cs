// Stand-in for the Unity engine's textures: a Texture2D keeps its pixels in memory (nothing is
// drawn); EncodeToPNG/EncodeToJPG hand on to StbImageWriteSharp and LoadImage to StbImageSharp.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private Color[] Pixels;
        private bool MipChain;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Resize(width, height);
            format = textureFormat;
            MipChain = mipChain;
        }

        public TextureFormat format { get; private set; }

        /// <summary>One level, or as many as halving the larger side down to one pixel takes.</summary>
        public int mipmapCount => MipChain ? (int)Math.Log2(Math.Max(width, height)) + 1 : 1;

        private void Resize(int Width, int Height)
        {
            width = Width;
            height = Height;
            Pixels = new Color[Width * Height];
        }

        public Color[] GetPixels() => (Color[])Pixels.Clone();

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != Pixels.Length)
                throw new ArgumentException("Texture2D.SetPixels: size of the data does not match the texture.");
            colors.CopyTo(Pixels, 0);
        }

        /// <summary>
        /// Empty in this stub. Unity's Apply uploads changed pixels to the graphics card, but here
        /// the pixels only live in memory, so GetPixels sees SetPixels at once.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            using (var Stream = new MemoryStream())
            {
                new ImageWriter().WritePng(Bytes(), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, Stream);
                return Stream.ToArray();
            }
        }

        public byte[] EncodeToJPG(int quality = 75)
        {
            using (var Stream = new MemoryStream())
            {
                new ImageWriter().WriteJpg(Bytes(), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, Stream, quality);
                return Stream.ToArray();
            }
        }

        /// <summary>Replaces size and pixels with the PNG or JPG image; false when the data is no image. The
        /// pixels stay in memory whether or not they are marked non-readable.</summary>
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            ImageResult Image;
            try
            {
                Image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            Resize(Image.Width, Image.Height);
            format = Image.SourceComp == StbImageSharp.ColorComponents.RedGreenBlueAlpha ? TextureFormat.RGBA32 : TextureFormat.RGB24;
            for (int Index = 0; Index < Pixels.Length; Index++)
                Pixels[Index] = new Color(Image.Data[Index * 4] / 255f, Image.Data[Index * 4 + 1] / 255f, Image.Data[Index * 4 + 2] / 255f, Image.Data[Index * 4 + 3] / 255f);
            return true;
        }

        private byte[] Bytes()
        {
            var Data = new byte[Pixels.Length * 4];
            for (int Index = 0; Index < Pixels.Length; Index++)
            {
                var Pixel = Pixels[Index];
                Data[Index * 4] = ToByte(Pixel.r);
                Data[Index * 4 + 1] = ToByte(Pixel.g);
                Data[Index * 4 + 2] = ToByte(Pixel.b);
                Data[Index * 4 + 3] = ToByte(Pixel.a);
            }
            return Data;
        }

        private static byte ToByte(float Value) => (byte)Mathf.RoundToInt(Mathf.Clamp01(Value) * 255f);
    }
}
