// Stand-in helper for Unity's image import: a small PNG reader/writer (8-bit, non-interlaced) for Texture2D.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	/// <summary>Reads and writes PNG files for Texture2D (rows bottom-up, as Unity stores pixels).</summary>
	internal static class CPng
	{
		private static readonly byte[] sSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		private static uint[] sCrcTable;

		/// <summary>Width and height from the IHDR chunk.</summary>
		internal static bool ReadSize(byte[] pData, out int pWidth, out int pHeight)
		{
			pWidth = 0;
			pHeight = 0;
			if (pData == null || pData.Length < 24)
			{
				return false;
			}
			for (int i = 0; i < 8; i++)
			{
				if (pData[i] != sSignature[i])
				{
					return false;
				}
			}
			pWidth = (int)ReadUInt(pData, 16);
			pHeight = (int)ReadUInt(pData, 20);
			return pWidth > 0 && pHeight > 0;
		}

		private static uint ReadUInt(byte[] pData, int pOffset)
		{
			return (uint)(pData[pOffset] << 24 | pData[pOffset + 1] << 16 | pData[pOffset + 2] << 8 | pData[pOffset + 3]);
		}

		/// <summary>Decodes 8-bit grey, grey+alpha, RGB, RGBA and palette images; false for anything else.</summary>
		internal static bool Decode(byte[] pData, out int pWidth, out int pHeight, out Color[] pPixels)
		{
			pPixels = null;
			if (!ReadSize(pData, out pWidth, out pHeight))
			{
				return false;
			}
			int bitDepth = 0, colorType = 0, interlace = 0;
			byte[] palette = null;
			byte[] paletteAlpha = null;
			MemoryStream idat = new MemoryStream();
			int pos = 8;
			while (pos + 8 <= pData.Length)
			{
				int length = (int)ReadUInt(pData, pos);
				string type = Encoding.ASCII.GetString(pData, pos + 4, 4);
				int start = pos + 8;
				if (start + length > pData.Length)
				{
					return false;
				}
				if (type == "IHDR")
				{
					bitDepth = pData[start + 8];
					colorType = pData[start + 9];
					interlace = pData[start + 12];
				}
				else if (type == "PLTE")
				{
					palette = new byte[length];
					Array.Copy(pData, start, palette, 0, length);
				}
				else if (type == "tRNS")
				{
					paletteAlpha = new byte[length];
					Array.Copy(pData, start, paletteAlpha, 0, length);
				}
				else if (type == "IDAT")
				{
					idat.Write(pData, start, length);
				}
				else if (type == "IEND")
				{
					break;
				}
				pos = start + length + 4;
			}
			// Anything other than 8 bits per sample, or an interlaced image, makes this stub
			// return false, unlike Unity's image loading, which also reads 1-, 2-, 4- and 16-bit
			// and interlaced PNGs.
			if (bitDepth != 8 || interlace != 0)
			{
				return false;
			}
			int channels;
			switch (colorType)
			{
				case 0: channels = 1; break;
				case 2: channels = 3; break;
				case 3: channels = 1; break;
				case 4: channels = 2; break;
				case 6: channels = 4; break;
				default: return false;
			}
			if (colorType == 3 && palette == null)
			{
				return false;
			}
			byte[] raw;
			try
			{
				idat.Position = 0;
				using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
				using (MemoryStream output = new MemoryStream())
				{
					z.CopyTo(output);
					raw = output.ToArray();
				}
			}
			catch (InvalidDataException)
			{
				return false;
			}
			int stride = pWidth * channels;
			if (raw.Length < (stride + 1) * pHeight)
			{
				return false;
			}
			byte[] previous = new byte[stride];
			byte[] current = new byte[stride];
			Color[] pixels = new Color[pWidth * pHeight];
			for (int y = 0; y < pHeight; y++)
			{
				int rowStart = y * (stride + 1);
				int filter = raw[rowStart];
				for (int i = 0; i < stride; i++)
				{
					int x = raw[rowStart + 1 + i];
					int a = i >= channels ? current[i - channels] : 0;
					int b = previous[i];
					int c = i >= channels ? previous[i - channels] : 0;
					switch (filter)
					{
						case 1: x += a; break;
						case 2: x += b; break;
						case 3: x += (a + b) / 2; break;
						case 4: x += Paeth(a, b, c); break;
					}
					current[i] = (byte)x;
				}
				int target = (pHeight - 1 - y) * pWidth;
				for (int px = 0; px < pWidth; px++)
				{
					int o = px * channels;
					Color col;
					switch (colorType)
					{
						case 0: col = new Color32(current[o], current[o], current[o], 255); break;
						case 2: col = new Color32(current[o], current[o + 1], current[o + 2], 255); break;
						case 3:
							int index = current[o];
							byte alpha = paletteAlpha != null && index < paletteAlpha.Length ? paletteAlpha[index] : (byte)255;
							col = index * 3 + 2 < palette.Length ? new Color32(palette[index * 3], palette[index * 3 + 1], palette[index * 3 + 2], alpha) : new Color32(0, 0, 0, alpha);
							break;
						case 4: col = new Color32(current[o], current[o], current[o], current[o + 1]); break;
						default: col = new Color32(current[o], current[o + 1], current[o + 2], current[o + 3]); break;
					}
					pixels[target + px] = col;
				}
				byte[] swap = previous;
				previous = current;
				current = swap;
			}
			pPixels = pixels;
			return true;
		}

		private static int Paeth(int pA, int pB, int pC)
		{
			int p = pA + pB - pC;
			int pa = Math.Abs(p - pA), pb = Math.Abs(p - pB), pc = Math.Abs(p - pC);
			if (pa <= pb && pa <= pc)
			{
				return pA;
			}
			return pb <= pc ? pB : pC;
		}

		/// <summary>Encodes RGBA pixels (rows bottom-up) as an 8-bit RGBA PNG.</summary>
		internal static byte[] Encode(int pWidth, int pHeight, Color[] pPixels)
		{
			MemoryStream file = new MemoryStream();
			file.Write(sSignature, 0, 8);
			byte[] header = new byte[13];
			WriteUInt(header, 0, (uint)pWidth);
			WriteUInt(header, 4, (uint)pHeight);
			header[8] = 8;
			header[9] = 6;
			WriteChunk(file, "IHDR", header);
			MemoryStream raw = new MemoryStream();
			for (int y = pHeight - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < pWidth; x++)
				{
					Color32 c = pPixels[y * pWidth + x];
					raw.WriteByte(c.r);
					raw.WriteByte(c.g);
					raw.WriteByte(c.b);
					raw.WriteByte(c.a);
				}
			}
			MemoryStream compressed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
			{
				raw.Position = 0;
				raw.CopyTo(z);
			}
			WriteChunk(file, "IDAT", compressed.ToArray());
			WriteChunk(file, "IEND", new byte[0]);
			return file.ToArray();
		}

		private static void WriteUInt(byte[] pTarget, int pOffset, uint pValue)
		{
			pTarget[pOffset] = (byte)(pValue >> 24);
			pTarget[pOffset + 1] = (byte)(pValue >> 16);
			pTarget[pOffset + 2] = (byte)(pValue >> 8);
			pTarget[pOffset + 3] = (byte)pValue;
		}

		private static void WriteChunk(Stream pStream, string pType, byte[] pData)
		{
			byte[] length = new byte[4];
			WriteUInt(length, 0, (uint)pData.Length);
			pStream.Write(length, 0, 4);
			byte[] typeBytes = Encoding.ASCII.GetBytes(pType);
			pStream.Write(typeBytes, 0, 4);
			pStream.Write(pData, 0, pData.Length);
			uint crc = Crc(typeBytes, 0xFFFFFFFFu);
			crc = Crc(pData, crc) ^ 0xFFFFFFFFu;
			byte[] crcBytes = new byte[4];
			WriteUInt(crcBytes, 0, crc);
			pStream.Write(crcBytes, 0, 4);
		}

		private static uint Crc(byte[] pData, uint pCrc)
		{
			if (sCrcTable == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
					{
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					}
					table[n] = c;
				}
				sCrcTable = table;
			}
			foreach (byte b in pData)
			{
				pCrc = sCrcTable[(pCrc ^ b) & 0xFF] ^ (pCrc >> 8);
			}
			return pCrc;
		}
	}
}
