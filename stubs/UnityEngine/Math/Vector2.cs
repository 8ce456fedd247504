// Stand-in for UnityEngine.Vector2: a 2D vector with Unity's operators and helpers.
using System;

namespace UnityEngine
{
	/// <summary>A 2D vector of floats, as in Unity.</summary>
	[Serializable]
	public partial struct Vector2 : IEquatable<Vector2>
	{
		/// <summary>Tolerance used by the equality operator.</summary>
		public const float kEpsilon = 1e-5f;

		public float x;
		public float y;

		/// <summary>Creates a vector from its components.</summary>
		public Vector2(float pX, float pY)
		{
			x = pX;
			y = pY;
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		/// <summary>This vector with length 1, or zero when it is too short.</summary>
		public Vector2 normalized
		{
			get
			{
				Vector2 v = this;
				v.Normalize();
				return v;
			}
		}

		/// <summary>Makes this vector length 1 (zero when it is too short).</summary>
		public void Normalize()
		{
			float m = magnitude;
			if (m > kEpsilon)
			{
				x /= m;
				y /= m;
			}
			else
			{
				x = 0f;
				y = 0f;
			}
		}

		public static Vector2 Scale(Vector2 pA, Vector2 pB) { return new Vector2(pA.x * pB.x, pA.y * pB.y); }

		public static Vector2 operator +(Vector2 pA, Vector2 pB) { return new Vector2(pA.x + pB.x, pA.y + pB.y); }
		public static Vector2 operator -(Vector2 pA, Vector2 pB) { return new Vector2(pA.x - pB.x, pA.y - pB.y); }
		public static Vector2 operator *(Vector2 pA, float pD) { return new Vector2(pA.x * pD, pA.y * pD); }

		public static implicit operator Vector2(Vector3 pV) { return new Vector2(pV.x, pV.y); }
		public static implicit operator Vector3(Vector2 pV) { return new Vector3(pV.x, pV.y, 0f); }

		public bool Equals(Vector2 pOther) { return x.Equals(pOther.x) && y.Equals(pOther.y); }
		public override bool Equals(object pOther) { return pOther is Vector2 && Equals((Vector2)pOther); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }

		public override string ToString()
		{
			return "(" + Fmt.F1(x) + ", " + Fmt.F1(y) + ")";
		}
	}

	/// <summary>Number formatting shared by the maths types (invariant culture, Unity's default of one decimal).</summary>
	internal static class Fmt
	{
		internal static string F1(float pValue)
		{
			return F(pValue, "F1");
		}

		internal static string F(float pValue, string pFormat)
		{
			return pValue.ToString(pFormat, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
