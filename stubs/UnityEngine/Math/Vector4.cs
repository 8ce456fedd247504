// Stand-in for UnityEngine.Vector4: a 4D vector (shader parameters, tangents).
using System;

namespace UnityEngine
{
	/// <summary>A 4D vector of floats, as in Unity.</summary>
	[Serializable]
	public partial struct Vector4 : IEquatable<Vector4>
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float pX, float pY, float pZ, float pW)
		{
			x = pX;
			y = pY;
			z = pZ;
			w = pW;
		}

		public Vector4(float pX, float pY, float pZ)
		{
			x = pX;
			y = pY;
			z = pZ;
			w = 0f;
		}

		public static Vector4 zero { get { return new Vector4(0f, 0f, 0f, 0f); } }
		public static Vector4 one { get { return new Vector4(1f, 1f, 1f, 1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z + w * w); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z + w * w; } }

		public static float Dot(Vector4 pA, Vector4 pB) { return pA.x * pB.x + pA.y * pB.y + pA.z * pB.z + pA.w * pB.w; }

		public static Vector4 Lerp(Vector4 pA, Vector4 pB, float pT)
		{
			pT = Mathf.Clamp01(pT);
			return pA + (pB - pA) * pT;
		}

		public static Vector4 operator +(Vector4 pA, Vector4 pB) { return new Vector4(pA.x + pB.x, pA.y + pB.y, pA.z + pB.z, pA.w + pB.w); }
		public static Vector4 operator -(Vector4 pA, Vector4 pB) { return new Vector4(pA.x - pB.x, pA.y - pB.y, pA.z - pB.z, pA.w - pB.w); }
		public static Vector4 operator -(Vector4 pA) { return new Vector4(-pA.x, -pA.y, -pA.z, -pA.w); }
		public static Vector4 operator *(Vector4 pA, float pD) { return new Vector4(pA.x * pD, pA.y * pD, pA.z * pD, pA.w * pD); }
		public static Vector4 operator *(float pD, Vector4 pA) { return pA * pD; }
		public static Vector4 operator /(Vector4 pA, float pD) { return new Vector4(pA.x / pD, pA.y / pD, pA.z / pD, pA.w / pD); }

		public static bool operator ==(Vector4 pA, Vector4 pB) { return (pA - pB).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector4 pA, Vector4 pB) { return !(pA == pB); }

		public static implicit operator Vector4(Vector3 pV) { return new Vector4(pV.x, pV.y, pV.z, 0f); }
		public static implicit operator Vector3(Vector4 pV) { return new Vector3(pV.x, pV.y, pV.z); }
		public static implicit operator Vector4(Vector2 pV) { return new Vector4(pV.x, pV.y, 0f, 0f); }
		public static implicit operator Vector2(Vector4 pV) { return new Vector2(pV.x, pV.y); }

		public bool Equals(Vector4 pOther) { return x.Equals(pOther.x) && y.Equals(pOther.y) && z.Equals(pOther.z) && w.Equals(pOther.w); }
		public override bool Equals(object pOther) { return pOther is Vector4 && Equals((Vector4)pOther); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }

		public override string ToString()
		{
			return "(" + Fmt.F1(x) + ", " + Fmt.F1(y) + ", " + Fmt.F1(z) + ", " + Fmt.F1(w) + ")";
		}
	}
}
