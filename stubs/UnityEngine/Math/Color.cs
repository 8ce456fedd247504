// Stand-in for UnityEngine.Color and Color32: RGBA colours with Unity's operators and named colours.
using System;

namespace UnityEngine
{
	/// <summary>An RGBA colour with float channels (0..1), as in Unity.</summary>
	[Serializable]
	public partial struct Color : IEquatable<Color>
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float pR, float pG, float pB, float pA)
		{
			r = pR;
			g = pG;
			b = pB;
			a = pA;
		}

		public Color(float pR, float pG, float pB)
		{
			r = pR;
			g = pG;
			b = pB;
			a = 1f;
		}

		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

		public static Color Lerp(Color pA, Color pB, float pT)
		{
			pT = Mathf.Clamp01(pT);
			return new Color(pA.r + (pB.r - pA.r) * pT, pA.g + (pB.g - pA.g) * pT, pA.b + (pB.b - pA.b) * pT, pA.a + (pB.a - pA.a) * pT);
		}

		public static implicit operator Vector4(Color pC) { return new Vector4(pC.r, pC.g, pC.b, pC.a); }

		public bool Equals(Color pOther) { return r.Equals(pOther.r) && g.Equals(pOther.g) && b.Equals(pOther.b) && a.Equals(pOther.a); }
		public override bool Equals(object pOther) { return pOther is Color && Equals((Color)pOther); }
		public override int GetHashCode() { return ((Vector4)this).GetHashCode(); }

		public override string ToString()
		{
			return "RGBA(" + Fmt.F(r, "F3") + ", " + Fmt.F(g, "F3") + ", " + Fmt.F(b, "F3") + ", " + Fmt.F(a, "F3") + ")";
		}
	}

	/// <summary>An RGBA colour with byte channels, as in Unity.</summary>
	[Serializable]
	public partial struct Color32 : IEquatable<Color32>
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte pR, byte pG, byte pB, byte pA)
		{
			r = pR;
			g = pG;
			b = pB;
			a = pA;
		}

		public static implicit operator Color32(Color pC)
		{
			return new Color32(ToByte(pC.r), ToByte(pC.g), ToByte(pC.b), ToByte(pC.a));
		}

		public static implicit operator Color(Color32 pC)
		{
			return new Color(pC.r / 255f, pC.g / 255f, pC.b / 255f, pC.a / 255f);
		}

		private static byte ToByte(float pValue)
		{
			return (byte)Math.Round(Mathf.Clamp01(pValue) * 255f);
		}

		public bool Equals(Color32 pOther) { return r == pOther.r && g == pOther.g && b == pOther.b && a == pOther.a; }
		public override bool Equals(object pOther) { return pOther is Color32 && Equals((Color32)pOther); }
		public override int GetHashCode() { return (r << 24) | (g << 16) | (b << 8) | a; }

		public override string ToString()
		{
			return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
		}
	}
}
