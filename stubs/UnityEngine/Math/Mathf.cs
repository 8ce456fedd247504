// Stand-in for UnityEngine.Mathf: float maths helpers with Unity's semantics, incl. a real 2D Perlin noise.
using System;

namespace UnityEngine
{
	/// <summary>Float maths helpers, as in Unity.</summary>
	public static partial class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI * 2f / 360f;
		public const float Rad2Deg = 1f / Deg2Rad;
		public static readonly float Epsilon = float.Epsilon;

		public static float Sin(float pF) { return (float)Math.Sin(pF); }
		public static float Cos(float pF) { return (float)Math.Cos(pF); }
		public static float Atan2(float pY, float pX) { return (float)Math.Atan2(pY, pX); }
		public static float Sqrt(float pF) { return (float)Math.Sqrt(pF); }
		public static float Abs(float pF) { return Math.Abs(pF); }
		public static float Pow(float pF, float pP) { return (float)Math.Pow(pF, pP); }
		public static float Ceil(float pF) { return (float)Math.Ceiling(pF); }
		public static float Floor(float pF) { return (float)Math.Floor(pF); }
		/// <summary>Rounds to the nearest integer; halves go to the even neighbour, as in Unity.</summary>
		public static float Round(float pF) { return (float)Math.Round(pF); }
		public static int FloorToInt(float pF) { return (int)Math.Floor(pF); }
		/// <summary>Rounds to the nearest integer; halves go to the even neighbour, as in Unity.</summary>
		public static int RoundToInt(float pF) { return (int)Math.Round(pF); }

		public static float Min(float pA, float pB) { return pA < pB ? pA : pB; }
		public static int Min(int pA, int pB) { return pA < pB ? pA : pB; }
		public static float Max(float pA, float pB) { return pA > pB ? pA : pB; }
		public static int Max(int pA, int pB) { return pA > pB ? pA : pB; }

		public static float Clamp(float pValue, float pMin, float pMax)
		{
			if (pValue < pMin)
			{
				return pMin;
			}
			if (pValue > pMax)
			{
				return pMax;
			}
			return pValue;
		}

		public static int Clamp(int pValue, int pMin, int pMax)
		{
			if (pValue < pMin)
			{
				return pMin;
			}
			if (pValue > pMax)
			{
				return pMax;
			}
			return pValue;
		}

		public static float Clamp01(float pValue)
		{
			return Clamp(pValue, 0f, 1f);
		}

		/// <summary>Interpolates between two angles in degrees along the shortest way.</summary>
		public static float LerpAngle(float pA, float pB, float pT)
		{
			float delta = Repeat(pB - pA, 360f);
			if (delta > 180f)
			{
				delta -= 360f;
			}
			return pA + delta * Clamp01(pT);
		}

		public static float Repeat(float pT, float pLength)
		{
			return Clamp(pT - Floor(pT / pLength) * pLength, 0f, pLength);
		}

		public static bool Approximately(float pA, float pB)
		{
			return Math.Abs(pB - pA) < Math.Max(1e-6f * Math.Max(Math.Abs(pA), Math.Abs(pB)), Epsilon * 8f);
		}

		// Ken Perlin's reference permutation, repeated to avoid index wrapping.
		private static readonly int[] sPerm = BuildPermutation();

		private static int[] BuildPermutation()
		{
			int[] p =
			{
				151, 160, 137, 91, 90, 15, 131, 13, 201, 95, 96, 53, 194, 233, 7, 225, 140, 36, 103, 30, 69, 142, 8, 99, 37, 240, 21, 10, 23,
				190, 6, 148, 247, 120, 234, 75, 0, 26, 197, 62, 94, 252, 219, 203, 117, 35, 11, 32, 57, 177, 33, 88, 237, 149, 56, 87, 174, 20,
				125, 136, 171, 168, 68, 175, 74, 165, 71, 134, 139, 48, 27, 166, 77, 146, 158, 231, 83, 111, 229, 122, 60, 211, 133, 230, 220,
				105, 92, 41, 55, 46, 245, 40, 244, 102, 143, 54, 65, 25, 63, 161, 1, 216, 80, 73, 209, 76, 132, 187, 208, 89, 18, 169, 200, 196,
				135, 130, 116, 188, 159, 86, 164, 100, 109, 198, 173, 186, 3, 64, 52, 217, 226, 250, 124, 123, 5, 202, 38, 147, 118, 126, 255,
				82, 85, 212, 207, 206, 59, 227, 47, 16, 58, 17, 182, 189, 28, 42, 223, 183, 170, 213, 119, 248, 152, 2, 44, 154, 163, 70, 221,
				153, 101, 155, 167, 43, 172, 9, 129, 22, 39, 253, 19, 98, 108, 110, 79, 113, 224, 232, 178, 185, 112, 104, 218, 246, 97, 228,
				251, 34, 242, 193, 238, 210, 144, 12, 191, 179, 162, 241, 81, 51, 145, 235, 249, 14, 239, 107, 49, 192, 214, 31, 181, 199, 106,
				157, 184, 84, 204, 176, 115, 121, 50, 45, 127, 4, 150, 254, 138, 236, 205, 93, 222, 114, 67, 29, 24, 72, 243, 141, 128, 195, 78,
				66, 215, 61, 156, 180
			};
			int[] perm = new int[512];
			for (int i = 0; i < 512; i++)
			{
				perm[i] = p[i & 255];
			}
			return perm;
		}

		private static double Fade(double pT)
		{
			return pT * pT * pT * (pT * (pT * 6 - 15) + 10);
		}

		private static double Grad(int pHash, double pX, double pY)
		{
			switch (pHash & 7)
			{
				case 0: return pX + pY;
				case 1: return -pX + pY;
				case 2: return pX - pY;
				case 3: return -pX - pY;
				case 4: return pX;
				case 5: return -pX;
				case 6: return pY;
				default: return -pY;
			}
		}

		/// <summary>
		/// Classic 2D gradient (Perlin) noise remapped to 0..1: 0.5 on the integer lattice, smooth in between,
		/// repeating every 256 units.
		/// </summary>
		public static float PerlinNoise(float pX, float pY)
		{
			double fx = Math.Floor(pX);
			double fy = Math.Floor(pY);
			int xi = (int)((long)fx & 255);
			int yi = (int)((long)fy & 255);
			double x = pX - fx;
			double y = pY - fy;
			double u = Fade(x);
			double v = Fade(y);
			int aa = sPerm[sPerm[xi] + yi];
			int ab = sPerm[sPerm[xi] + yi + 1];
			int ba = sPerm[sPerm[xi + 1] + yi];
			int bb = sPerm[sPerm[xi + 1] + yi + 1];
			double x1 = Lerp(Grad(aa, x, y), Grad(ba, x - 1, y), u);
			double x2 = Lerp(Grad(ab, x, y - 1), Grad(bb, x - 1, y - 1), u);
			double n = Lerp(x1, x2, v);
			// The result is clamped to 0..1 in this stub, unlike Unity, whose PerlinNoise may
			// return values slightly below 0 or slightly above 1.
			return Clamp01((float)((n + 1.0) * 0.5));
		}

		private static double Lerp(double pA, double pB, double pT)
		{
			return pA + (pB - pA) * pT;
		}
	}
}
