// Stand-in for UnityEngine.Vector3: a 3D vector with Unity's operators and helpers.
using System;

namespace UnityEngine
{
	/// <summary>A 3D vector of floats, as in Unity.</summary>
	[Serializable]
	public partial struct Vector3 : IEquatable<Vector3>
	{
		/// <summary>Tolerance used by the equality operator.</summary>
		public const float kEpsilon = 1e-5f;
		private const float kEpsilonNormalSqrt = 1e-15f;

		public float x;
		public float y;
		public float z;

		/// <summary>Creates a vector from its components.</summary>
		public Vector3(float pX, float pY, float pZ)
		{
			x = pX;
			y = pY;
			z = pZ;
		}

		/// <summary>Creates a vector with z = 0.</summary>
		public Vector3(float pX, float pY)
		{
			x = pX;
			y = pY;
			z = 0f;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		/// <summary>This vector with length 1, or zero when it is too short.</summary>
		public Vector3 normalized { get { return Normalize(this); } }

		/// <summary>Makes this vector length 1 (zero when it is too short).</summary>
		public void Normalize()
		{
			this = Normalize(this);
		}

		public static Vector3 Normalize(Vector3 pValue)
		{
			float m = pValue.magnitude;
			if (m > kEpsilon)
			{
				return pValue / m;
			}
			return zero;
		}

		public static float Dot(Vector3 pA, Vector3 pB) { return pA.x * pB.x + pA.y * pB.y + pA.z * pB.z; }

		public static Vector3 Cross(Vector3 pA, Vector3 pB)
		{
			return new Vector3(pA.y * pB.z - pA.z * pB.y, pA.z * pB.x - pA.x * pB.z, pA.x * pB.y - pA.y * pB.x);
		}

		public static float Distance(Vector3 pA, Vector3 pB) { return (pA - pB).magnitude; }
		public static Vector3 Scale(Vector3 pA, Vector3 pB) { return new Vector3(pA.x * pB.x, pA.y * pB.y, pA.z * pB.z); }

		public static Vector3 Lerp(Vector3 pA, Vector3 pB, float pT)
		{
			pT = Mathf.Clamp01(pT);
			return new Vector3(pA.x + (pB.x - pA.x) * pT, pA.y + (pB.y - pA.y) * pT, pA.z + (pB.z - pA.z) * pT);
		}

		/// <summary>Unsigned angle in degrees between two vectors.</summary>
		public static float Angle(Vector3 pFrom, Vector3 pTo)
		{
			float denominator = (float)Math.Sqrt(pFrom.sqrMagnitude * pTo.sqrMagnitude);
			if (denominator < kEpsilonNormalSqrt)
			{
				return 0f;
			}
			float dot = Mathf.Clamp(Dot(pFrom, pTo) / denominator, -1f, 1f);
			return (float)Math.Acos(dot) * Mathf.Rad2Deg;
		}

		public static Vector3 operator +(Vector3 pA, Vector3 pB) { return new Vector3(pA.x + pB.x, pA.y + pB.y, pA.z + pB.z); }
		public static Vector3 operator -(Vector3 pA, Vector3 pB) { return new Vector3(pA.x - pB.x, pA.y - pB.y, pA.z - pB.z); }
		public static Vector3 operator -(Vector3 pA) { return new Vector3(-pA.x, -pA.y, -pA.z); }
		public static Vector3 operator *(Vector3 pA, float pD) { return new Vector3(pA.x * pD, pA.y * pD, pA.z * pD); }
		public static Vector3 operator *(float pD, Vector3 pA) { return new Vector3(pA.x * pD, pA.y * pD, pA.z * pD); }
		public static Vector3 operator /(Vector3 pA, float pD) { return new Vector3(pA.x / pD, pA.y / pD, pA.z / pD); }

		public static bool operator ==(Vector3 pA, Vector3 pB)
		{
			float dx = pA.x - pB.x;
			float dy = pA.y - pB.y;
			float dz = pA.z - pB.z;
			return dx * dx + dy * dy + dz * dz < kEpsilon * kEpsilon;
		}

		public static bool operator !=(Vector3 pA, Vector3 pB) { return !(pA == pB); }

		public bool Equals(Vector3 pOther) { return x.Equals(pOther.x) && y.Equals(pOther.y) && z.Equals(pOther.z); }
		public override bool Equals(object pOther) { return pOther is Vector3 && Equals((Vector3)pOther); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }

		public override string ToString()
		{
			return "(" + Fmt.F1(x) + ", " + Fmt.F1(y) + ", " + Fmt.F1(z) + ")";
		}
	}
}
