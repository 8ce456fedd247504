// Stand-in for UnityEngine.Quaternion: rotations with Unity's conventions (Euler order Z, X, Y; left-handed, y up).
using System;

namespace UnityEngine
{
	/// <summary>A rotation stored as a unit quaternion, as in Unity.</summary>
	[Serializable]
	public partial struct Quaternion : IEquatable<Quaternion>
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float pX, float pY, float pZ, float pW)
		{
			x = pX;
			y = pY;
			z = pZ;
			w = pW;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		/// <summary>Euler angles in degrees (0..360), Unity's order: z, then x, then y.</summary>
		public Vector3 eulerAngles
		{
			// Read-only in this stub, while Unity's eulerAngles also has a setter that sets the
			// rotation from the given angles.
			get { return ToEuler(this); }
		}

		public Quaternion normalized { get { return Normalize(this); } }

		public static Quaternion Normalize(Quaternion pQ)
		{
			float m = (float)Math.Sqrt(Dot(pQ, pQ));
			if (m < Mathf.Epsilon)
			{
				return identity;
			}
			return new Quaternion(pQ.x / m, pQ.y / m, pQ.z / m, pQ.w / m);
		}

		public static float Dot(Quaternion pA, Quaternion pB)
		{
			return pA.x * pB.x + pA.y * pB.y + pA.z * pB.z + pA.w * pB.w;
		}

		/// <summary>Rotation by the given Euler angles in degrees: z around z, x around x, y around y, in that order.</summary>
		public static Quaternion Euler(float pX, float pY, float pZ)
		{
			float hx = pX * Mathf.Deg2Rad * 0.5f;
			float hy = pY * Mathf.Deg2Rad * 0.5f;
			float hz = pZ * Mathf.Deg2Rad * 0.5f;
			Quaternion qx = new Quaternion((float)Math.Sin(hx), 0f, 0f, (float)Math.Cos(hx));
			Quaternion qy = new Quaternion(0f, (float)Math.Sin(hy), 0f, (float)Math.Cos(hy));
			Quaternion qz = new Quaternion(0f, 0f, (float)Math.Sin(hz), (float)Math.Cos(hz));
			return qy * qx * qz;
		}

		public static Quaternion Euler(Vector3 pEuler)
		{
			return Euler(pEuler.x, pEuler.y, pEuler.z);
		}

		private static Vector3 ToEuler(Quaternion pQ)
		{
			float xx = pQ.x * pQ.x, yy = pQ.y * pQ.y, zz = pQ.z * pQ.z;
			float xy = pQ.x * pQ.y, xz = pQ.x * pQ.z, yz = pQ.y * pQ.z;
			float wx = pQ.w * pQ.x, wy = pQ.w * pQ.y, wz = pQ.w * pQ.z;
			float r00 = 1f - 2f * (yy + zz);
			float r02 = 2f * (xz + wy);
			float r10 = 2f * (xy + wz);
			float r11 = 1f - 2f * (xx + zz);
			float r12 = 2f * (yz - wx);
			float r20 = 2f * (xz - wy);
			float r22 = 1f - 2f * (xx + yy);
			float sinX = Mathf.Clamp(-r12, -1f, 1f);
			float ax, ay, az;
			if (Math.Abs(sinX) > 0.99999f)
			{
				ax = (float)Math.Asin(sinX);
				ay = (float)Math.Atan2(-r20, r00);
				az = 0f;
			}
			else
			{
				ax = (float)Math.Asin(sinX);
				ay = (float)Math.Atan2(r02, r22);
				az = (float)Math.Atan2(r10, r11);
			}
			return new Vector3(Wrap360(ax * Mathf.Rad2Deg), Wrap360(ay * Mathf.Rad2Deg), Wrap360(az * Mathf.Rad2Deg));
		}

		private static float Wrap360(float pAngle)
		{
			pAngle %= 360f;
			if (pAngle < 0f)
			{
				pAngle += 360f;
			}
			if (pAngle >= 360f)
			{
				pAngle -= 360f;
			}
			return pAngle;
		}

		/// <summary>Rotation of the given degrees around an axis.</summary>
		public static Quaternion AngleAxis(float pAngle, Vector3 pAxis)
		{
			Vector3 axis = pAxis.normalized;
			if (axis.sqrMagnitude < Mathf.Epsilon)
			{
				return identity;
			}
			float half = pAngle * Mathf.Deg2Rad * 0.5f;
			float s = (float)Math.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		public static Quaternion LookRotation(Vector3 pForward)
		{
			return LookRotation(pForward, Vector3.up);
		}

		/// <summary>Rotation whose z axis points along pForward and whose y axis is as close to pUpwards as possible.</summary>
		public static Quaternion LookRotation(Vector3 pForward, Vector3 pUpwards)
		{
			Vector3 f = pForward.normalized;
			if (f.sqrMagnitude < Mathf.Epsilon)
			{
				// A zero forward gives identity here with no message, while Unity also returns
				// identity but logs that the viewing vector is zero.
				return identity;
			}
			Vector3 r = Vector3.Cross(pUpwards, f);
			if (r.sqrMagnitude < 1e-12f)
			{
				return FromToRotation(Vector3.forward, f);
			}
			r.Normalize();
			Vector3 u = Vector3.Cross(f, r);
			return FromAxes(r, u, f);
		}

		/// <summary>Quaternion of the rotation matrix whose columns are the given axes.</summary>
		private static Quaternion FromAxes(Vector3 pRight, Vector3 pUp, Vector3 pForward)
		{
			float m00 = pRight.x, m01 = pUp.x, m02 = pForward.x;
			float m10 = pRight.y, m11 = pUp.y, m12 = pForward.y;
			float m20 = pRight.z, m21 = pUp.z, m22 = pForward.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0f)
			{
				float s = (float)Math.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalize(q);
		}

		/// <summary>Shortest rotation that turns pFrom onto pTo.</summary>
		public static Quaternion FromToRotation(Vector3 pFrom, Vector3 pTo)
		{
			Vector3 a = pFrom.normalized;
			Vector3 b = pTo.normalized;
			if (a.sqrMagnitude < Mathf.Epsilon || b.sqrMagnitude < Mathf.Epsilon)
			{
				return identity;
			}
			float dot = Vector3.Dot(a, b);
			if (dot < -0.999999f)
			{
				Vector3 axis = Vector3.Cross(Vector3.right, a);
				if (axis.sqrMagnitude < 1e-6f)
				{
					axis = Vector3.Cross(Vector3.up, a);
				}
				return AngleAxis(180f, axis);
			}
			Vector3 c = Vector3.Cross(a, b);
			return Normalize(new Quaternion(c.x, c.y, c.z, 1f + dot));
		}

		public static Quaternion Inverse(Quaternion pQ)
		{
			float n = Dot(pQ, pQ);
			if (n < Mathf.Epsilon)
			{
				return identity;
			}
			return new Quaternion(-pQ.x / n, -pQ.y / n, -pQ.z / n, pQ.w / n);
		}

		public static Quaternion operator *(Quaternion pA, Quaternion pB)
		{
			return new Quaternion(
				pA.w * pB.x + pA.x * pB.w + pA.y * pB.z - pA.z * pB.y,
				pA.w * pB.y + pA.y * pB.w + pA.z * pB.x - pA.x * pB.z,
				pA.w * pB.z + pA.z * pB.w + pA.x * pB.y - pA.y * pB.x,
				pA.w * pB.w - pA.x * pB.x - pA.y * pB.y - pA.z * pB.z);
		}

		public static Vector3 operator *(Quaternion pRotation, Vector3 pPoint)
		{
			float x2 = pRotation.x * 2f, y2 = pRotation.y * 2f, z2 = pRotation.z * 2f;
			float xx = pRotation.x * x2, yy = pRotation.y * y2, zz = pRotation.z * z2;
			float xy = pRotation.x * y2, xz = pRotation.x * z2, yz = pRotation.y * z2;
			float wx = pRotation.w * x2, wy = pRotation.w * y2, wz = pRotation.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * pPoint.x + (xy - wz) * pPoint.y + (xz + wy) * pPoint.z,
				(xy + wz) * pPoint.x + (1f - (xx + zz)) * pPoint.y + (yz - wx) * pPoint.z,
				(xz - wy) * pPoint.x + (yz + wx) * pPoint.y + (1f - (xx + yy)) * pPoint.z);
		}

		public bool Equals(Quaternion pOther) { return x.Equals(pOther.x) && y.Equals(pOther.y) && z.Equals(pOther.z) && w.Equals(pOther.w); }
		public override bool Equals(object pOther) { return pOther is Quaternion && Equals((Quaternion)pOther); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }

		public override string ToString()
		{
			return "(" + Fmt.F1(x) + ", " + Fmt.F1(y) + ", " + Fmt.F1(z) + ", " + Fmt.F1(w) + ")";
		}
	}
}
