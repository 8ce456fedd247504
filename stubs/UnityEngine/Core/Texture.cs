// Stand-in for UnityEngine.Texture and Texture2D: size and a pixel array with PNG encode/decode.
using System;

namespace UnityEngine
{
	/// <summary>Base of textures: size and sampling settings (stored).</summary>
	public partial class Texture : Object
	{
		internal int mWidth;
		internal int mHeight;

		public int width
		{
			get { return mWidth; }
		}

		public int height
		{
			get { return mHeight; }
		}
	}

	/// <summary>A 2D texture holding a pixel array (allocated on first pixel access; blank = clear).</summary>
	public partial class Texture2D : Texture
	{
		private Color[] mPixels;

		public Texture2D(int pWidth, int pHeight) : this(pWidth, pHeight, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int pWidth, int pHeight, TextureFormat pFormat, bool pMipChain)
		{
			mWidth = pWidth;
			mHeight = pHeight;
		}

		private Color[] Pixels
		{
			get
			{
				if (mPixels == null || mPixels.Length != mWidth * mHeight)
				{
					mPixels = new Color[mWidth * mHeight];
				}
				return mPixels;
			}
		}

		/// <summary>The block of pixels, row by row from the bottom.</summary>
		public Color[] GetPixels(int pX, int pY, int pBlockWidth, int pBlockHeight)
		{
			if (pX < 0 || pY < 0 || pBlockWidth < 0 || pBlockHeight < 0 || pX + pBlockWidth > mWidth || pY + pBlockHeight > mHeight)
			{
				throw new ArgumentException("Texture rectangle is out of bounds (" + pX + " + " + pBlockWidth + " > " + mWidth + ")");
			}
			Color[] source = Pixels;
			Color[] result = new Color[pBlockWidth * pBlockHeight];
			for (int row = 0; row < pBlockHeight; row++)
			{
				Array.Copy(source, (pY + row) * mWidth + pX, result, row * pBlockWidth, pBlockWidth);
			}
			return result;
		}

		/// <summary>Replaces every pixel (the array must hold width * height colours).</summary>
		public void SetPixels(Color[] pColors)
		{
			if (pColors == null || pColors.Length != mWidth * mHeight)
			{
				throw new ArgumentException("Array size must be at least width*height");
			}
			mPixels = (Color[])pColors.Clone();
		}

		/// <summary>Uploads to the GPU in Unity; the pixel array is already the texture here.</summary>
		public void Apply()
		{
		}

		/// <summary>The pixels as a PNG file (RGBA, 8 bits per channel).</summary>
		public byte[] EncodeToPNG()
		{
			return CPng.Encode(mWidth, mHeight, Pixels);
		}

		/// <summary>Replaces size and pixels with a PNG image (other formats: false, texture unchanged).</summary>
		public bool LoadImage(byte[] pData)
		{
			int w, h;
			Color[] pixels;
			if (!CPng.Decode(pData, out w, out h, out pixels))
			{
				return false;
			}
			mWidth = w;
			mHeight = h;
			mPixels = pixels;
			return true;
		}

		/// <summary>A texture of the size in a PNG file's header, pixels blank until touched.</summary>
		internal static Texture2D FromPngHeader(byte[] pData, string pName)
		{
			int w, h;
			if (!CPng.ReadSize(pData, out w, out h))
			{
				return null;
			}
			Texture2D t = new Texture2D(w, h);
			t.name = pName;
			return t;
		}
	}

	/// <summary>Pixel formats (stored only).</summary>
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4
	}
}
