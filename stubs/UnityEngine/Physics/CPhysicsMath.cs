// Stand-in for the geometry inside Unity's physics engine (PhysX): poses, oriented boxes,
// ray, overlap and swept-box tests used by the headless Physics queries and simulation.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A world pose read from a Transform: position, rotation and lossy scale.
	/// </summary>
	internal struct SPose
	{
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 scale;

		/// <summary>
		/// Reads the current world pose of a transform.
		/// </summary>
		public static SPose Of(Transform pTransform)
		{
			// One pass up the parent chain on the transform's local fields (the public getters
			// walk the chain once per property).
			SPose pose;
			Transform parent = pTransform.mParent;
			if (ReferenceEquals(parent, null))
			{
				pose.position = pTransform.mLocalPosition;
				pose.rotation = pTransform.mLocalRotation;
				pose.scale = pTransform.mLocalScale;
				return pose;
			}
			SPose up;
			if (ReferenceEquals(parent.mParent, null))
			{
				up.position = parent.mLocalPosition;
				up.rotation = parent.mLocalRotation;
				up.scale = parent.mLocalScale;
			}
			else
			{
				up = Of(parent);
			}
			Vector3 local = pTransform.mLocalPosition;
			pose.position = CPhysicsMath.Add(up.position,
				CPhysicsMath.Rotate(up.rotation, new Vector3(up.scale.x * local.x, up.scale.y * local.y, up.scale.z * local.z)));
			pose.rotation = CPhysicsMath.Multiply(up.rotation, pTransform.mLocalRotation);
			Vector3 scale = pTransform.mLocalScale;
			pose.scale = new Vector3(up.scale.x * scale.x, up.scale.y * scale.y, up.scale.z * scale.z);
			return pose;
		}

		/// <summary>
		/// True when both poses are bitwise the same.
		/// </summary>
		public bool SameAs(in SPose pOther)
		{
			return position.x == pOther.position.x && position.y == pOther.position.y && position.z == pOther.position.z
				&& rotation.x == pOther.rotation.x && rotation.y == pOther.rotation.y && rotation.z == pOther.rotation.z
				&& rotation.w == pOther.rotation.w
				&& scale.x == pOther.scale.x && scale.y == pOther.scale.y && scale.z == pOther.scale.z;
		}

		/// <summary>
		/// True when a scale component is too small to invert.
		/// </summary>
		public bool IsDegenerate
		{
			get { return Math.Abs(scale.x) < 1e-8f || Math.Abs(scale.y) < 1e-8f || Math.Abs(scale.z) < 1e-8f; }
		}

		/// <summary>
		/// Local point to world.
		/// </summary>
		public Vector3 TransformPoint(Vector3 pLocal)
		{
			return CPhysicsMath.Add(position, CPhysicsMath.Rotate(rotation, CPhysicsMath.Mul(scale, pLocal)));
		}

		/// <summary>
		/// World point to local.
		/// </summary>
		public Vector3 InverseTransformPoint(Vector3 pWorld)
		{
			return CPhysicsMath.Div(CPhysicsMath.InverseRotate(rotation, CPhysicsMath.Sub(pWorld, position)), scale);
		}

		/// <summary>
		/// World vector (with scale) to local.
		/// </summary>
		public Vector3 InverseTransformVector(Vector3 pWorld)
		{
			return CPhysicsMath.Div(CPhysicsMath.InverseRotate(rotation, pWorld), scale);
		}
	}

	/// <summary>
	/// An oriented box in world space: centre, three unit axes and half extents along them.
	/// </summary>
	internal struct SObb
	{
		public Vector3 center;
		public Vector3 axis0;
		public Vector3 axis1;
		public Vector3 axis2;
		public Vector3 half;

		/// <summary>
		/// A box from a local centre and size under a pose (scale applied, sign dropped).
		/// </summary>
		public static SObb FromLocal(in SPose pPose, Vector3 pCenter, Vector3 pSize)
		{
			SObb box;
			box.center = pPose.TransformPoint(pCenter);
			box.axis0 = CPhysicsMath.Rotate(pPose.rotation, new Vector3(1, 0, 0));
			box.axis1 = CPhysicsMath.Rotate(pPose.rotation, new Vector3(0, 1, 0));
			box.axis2 = CPhysicsMath.Rotate(pPose.rotation, new Vector3(0, 0, 1));
			box.half = new Vector3(Math.Abs(pSize.x * pPose.scale.x) * 0.5f, Math.Abs(pSize.y * pPose.scale.y) * 0.5f,
				Math.Abs(pSize.z * pPose.scale.z) * 0.5f);
			return box;
		}

		/// <summary>
		/// A box from a centre, half extents and rotation.
		/// </summary>
		public static SObb From(Vector3 pCenter, Vector3 pHalf, Quaternion pRotation)
		{
			SObb box;
			box.center = pCenter;
			box.axis0 = CPhysicsMath.Rotate(pRotation, new Vector3(1, 0, 0));
			box.axis1 = CPhysicsMath.Rotate(pRotation, new Vector3(0, 1, 0));
			box.axis2 = CPhysicsMath.Rotate(pRotation, new Vector3(0, 0, 1));
			box.half = new Vector3(Math.Abs(pHalf.x), Math.Abs(pHalf.y), Math.Abs(pHalf.z));
			return box;
		}

		/// <summary>
		/// An axis-aligned box from min and max corners.
		/// </summary>
		public static SObb FromMinMax(Vector3 pMin, Vector3 pMax)
		{
			SObb box;
			box.center = CPhysicsMath.Scale(CPhysicsMath.Add(pMin, pMax), 0.5f);
			box.axis0 = new Vector3(1, 0, 0);
			box.axis1 = new Vector3(0, 1, 0);
			box.axis2 = new Vector3(0, 0, 1);
			box.half = CPhysicsMath.Scale(CPhysicsMath.Sub(pMax, pMin), 0.5f);
			return box;
		}

		/// <summary>
		/// Half extent of the box projected on an axis.
		/// </summary>
		public float ProjectRadius(Vector3 pAxis)
		{
			return half.x * Math.Abs(CPhysicsMath.Dot(axis0, pAxis)) + half.y * Math.Abs(CPhysicsMath.Dot(axis1, pAxis))
				+ half.z * Math.Abs(CPhysicsMath.Dot(axis2, pAxis));
		}

		/// <summary>
		/// The world axis-aligned bounds of the box.
		/// </summary>
		public void GetAabb(out Vector3 pMin, out Vector3 pMax)
		{
			float ex = half.x * Math.Abs(axis0.x) + half.y * Math.Abs(axis1.x) + half.z * Math.Abs(axis2.x);
			float ey = half.x * Math.Abs(axis0.y) + half.y * Math.Abs(axis1.y) + half.z * Math.Abs(axis2.y);
			float ez = half.x * Math.Abs(axis0.z) + half.y * Math.Abs(axis1.z) + half.z * Math.Abs(axis2.z);
			pMin = new Vector3(center.x - ex, center.y - ey, center.z - ez);
			pMax = new Vector3(center.x + ex, center.y + ey, center.z + ez);
		}

		/// <summary>
		/// The box grown by a margin on every side.
		/// </summary>
		public SObb Inflated(float pMargin)
		{
			SObb box = this;
			box.half = new Vector3(Math.Max(0, half.x + pMargin), Math.Max(0, half.y + pMargin), Math.Max(0, half.z + pMargin));
			return box;
		}

		/// <summary>
		/// The box moved by an offset.
		/// </summary>
		public SObb Moved(Vector3 pOffset)
		{
			SObb box = this;
			box.center = CPhysicsMath.Add(center, pOffset);
			return box;
		}

		/// <summary>
		/// Axis by index 0..2.
		/// </summary>
		public Vector3 Axis(int pIndex)
		{
			return pIndex == 0 ? axis0 : pIndex == 1 ? axis1 : axis2;
		}

		/// <summary>
		/// Half extent by index 0..2.
		/// </summary>
		public float Half(int pIndex)
		{
			return pIndex == 0 ? half.x : pIndex == 1 ? half.y : half.z;
		}

		/// <summary>
		/// The point of the box closest to a point.
		/// </summary>
		public Vector3 ClosestPoint(Vector3 pPoint)
		{
			Vector3 d = CPhysicsMath.Sub(pPoint, center);
			Vector3 result = center;
			for (int i = 0; i < 3; i++)
			{
				Vector3 axis = Axis(i);
				float h = Half(i);
				float dist = CPhysicsMath.Dot(d, axis);
				if (dist > h)
				{
					dist = h;
				}
				else if (dist < -h)
				{
					dist = -h;
				}
				result = CPhysicsMath.Add(result, CPhysicsMath.Scale(axis, dist));
			}
			return result;
		}
	}

	/// <summary>
	/// Vector helpers and intersection tests of the physics stand-in. Self-contained so the
	/// results do not depend on other parts of the stand-in.
	/// </summary>
	internal static class CPhysicsMath
	{
		/// <summary>Penetration up to this (1 mm) is touching, not overlapping; float precision at
		/// world coordinates of a few hundred units is well below it.</summary>
		public const float c_Epsilon = 1e-3f;

		public static Vector3 Add(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 Sub(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 Scale(Vector3 a, float s) { return new Vector3(a.x * s, a.y * s, a.z * s); }
		public static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Neg(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static float SqrLength(Vector3 a) { return a.x * a.x + a.y * a.y + a.z * a.z; }
		public static float Length(Vector3 a) { return (float)Math.Sqrt(a.x * a.x + a.y * a.y + a.z * a.z); }
		public static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
		public static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 Normalize(Vector3 a)
		{
			float len = Length(a);
			return len > 1e-12f ? Scale(a, 1f / len) : new Vector3(0, 0, 0);
		}

		/// <summary>
		/// Quaternion product a * b (rotation b, then a).
		/// </summary>
		public static Quaternion Multiply(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		/// <summary>
		/// Rotates a vector by a (unit) quaternion.
		/// </summary>
		public static Vector3 Rotate(Quaternion q, Vector3 v)
		{
			float tx = 2f * (q.y * v.z - q.z * v.y);
			float ty = 2f * (q.z * v.x - q.x * v.z);
			float tz = 2f * (q.x * v.y - q.y * v.x);
			return new Vector3(
				v.x + q.w * tx + (q.y * tz - q.z * ty),
				v.y + q.w * ty + (q.z * tx - q.x * tz),
				v.z + q.w * tz + (q.x * ty - q.y * tx));
		}

		/// <summary>
		/// Rotates a vector by the inverse of a (unit) quaternion.
		/// </summary>
		public static Vector3 InverseRotate(Quaternion q, Vector3 v)
		{
			return Rotate(new Quaternion(-q.x, -q.y, -q.z, q.w), v);
		}

		/// <summary>
		/// True when two axis-aligned boxes overlap (inclusive).
		/// </summary>
		public static bool AabbOverlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
		{
			return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z
				&& aMax.z >= bMin.z;
		}

		/// <summary>
		/// Slab test of a ray against an axis-aligned box. pInvDir holds 1/direction.
		/// Returns the entry distance (0 when the origin is inside).
		/// </summary>
		public static bool RayAabb(Vector3 pOrigin, Vector3 pInvDir, Vector3 pMin, Vector3 pMax, float pMaxDist, out float pEnter)
		{
			float t1 = (pMin.x - pOrigin.x) * pInvDir.x;
			float t2 = (pMax.x - pOrigin.x) * pInvDir.x;
			float tmin = Math.Min(t1, t2);
			float tmax = Math.Max(t1, t2);
			t1 = (pMin.y - pOrigin.y) * pInvDir.y;
			t2 = (pMax.y - pOrigin.y) * pInvDir.y;
			tmin = Math.Max(tmin, Math.Min(t1, t2));
			tmax = Math.Min(tmax, Math.Max(t1, t2));
			t1 = (pMin.z - pOrigin.z) * pInvDir.z;
			t2 = (pMax.z - pOrigin.z) * pInvDir.z;
			tmin = Math.Max(tmin, Math.Min(t1, t2));
			tmax = Math.Min(tmax, Math.Max(t1, t2));
			// NaN (0 * inf on a slab boundary) compares false and falls through as a miss or hit
			// consistently with the other slabs.
			pEnter = Math.Max(tmin, 0f);
			return tmax >= pEnter && pEnter <= pMaxDist;
		}

		/// <summary>
		/// 1/direction with infinities for zero components.
		/// </summary>
		public static Vector3 InverseDirection(Vector3 pDir)
		{
			return new Vector3(pDir.x != 0 ? 1f / pDir.x : float.PositiveInfinity,
				pDir.y != 0 ? 1f / pDir.y : float.PositiveInfinity,
				pDir.z != 0 ? 1f / pDir.z : float.PositiveInfinity);
		}

		/// <summary>
		/// Ray against an oriented box. A ray starting inside the box does not hit it (as in Unity).
		/// The normal is the world normal of the face hit.
		/// </summary>
		public static bool RayObb(Vector3 pOrigin, Vector3 pDir, in SObb pBox, float pMaxDist, out float pDistance, out Vector3 pNormal)
		{
			pDistance = 0;
			pNormal = new Vector3(0, 0, 0);
			Vector3 d = Sub(pOrigin, pBox.center);
			float tEnter = float.NegativeInfinity;
			float tExit = float.PositiveInfinity;
			int enterAxis = -1;
			float enterSign = 0;
			for (int i = 0; i < 3; i++)
			{
				Vector3 axis = pBox.Axis(i);
				float h = pBox.Half(i);
				float o = Dot(d, axis);
				float v = Dot(pDir, axis);
				if (Math.Abs(v) < 1e-12f)
				{
					if (o < -h || o > h)
					{
						return false;
					}
					continue;
				}
				float t1 = (-h - o) / v;
				float t2 = (h - o) / v;
				float sign = -1f;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
					sign = 1f;
				}
				if (t1 > tEnter)
				{
					tEnter = t1;
					enterAxis = i;
					enterSign = sign;
				}
				if (t2 < tExit)
				{
					tExit = t2;
				}
				if (tEnter > tExit)
				{
					return false;
				}
			}
			if (enterAxis < 0 || tEnter < 0 || tEnter > pMaxDist || tExit < 0)
			{
				return false;
			}
			pDistance = tEnter;
			pNormal = Scale(pBox.Axis(enterAxis), enterSign);
			return true;
		}

		/// <summary>
		/// Ray against a sphere; a ray starting inside does not hit.
		/// </summary>
		public static bool RaySphere(Vector3 pOrigin, Vector3 pDir, Vector3 pCenter, float pRadius, float pMaxDist,
			out float pDistance, out Vector3 pNormal)
		{
			pDistance = 0;
			pNormal = new Vector3(0, 0, 0);
			Vector3 m = Sub(pOrigin, pCenter);
			float c = Dot(m, m) - pRadius * pRadius;
			if (c <= 0)
			{
				return false;
			}
			float b = Dot(m, pDir);
			if (b > 0)
			{
				return false;
			}
			float disc = b * b - c;
			if (disc < 0)
			{
				return false;
			}
			float t = -b - (float)Math.Sqrt(disc);
			if (t < 0 || t > pMaxDist)
			{
				return false;
			}
			pDistance = t;
			pNormal = Normalize(Sub(Add(pOrigin, Scale(pDir, t)), pCenter));
			return true;
		}

		/// <summary>
		/// Ray against a capsule (segment pA-pB, radius); a ray starting inside does not hit.
		/// Solved as the nearest of the cylinder side and the two end spheres.
		/// </summary>
		public static bool RayCapsule(Vector3 pOrigin, Vector3 pDir, Vector3 pA, Vector3 pB, float pRadius, float pMaxDist,
			out float pDistance, out Vector3 pNormal)
		{
			pDistance = 0;
			pNormal = new Vector3(0, 0, 0);
			if (SqrDistancePointSegment(pOrigin, pA, pB) <= pRadius * pRadius)
			{
				return false;
			}
			bool found = false;
			float best = pMaxDist;
			if (RaySphere(pOrigin, pDir, pA, pRadius, best, out float t, out Vector3 n))
			{
				found = true;
				best = t;
				pNormal = n;
			}
			if (RaySphere(pOrigin, pDir, pB, pRadius, best, out t, out n))
			{
				found = true;
				best = t;
				pNormal = n;
			}
			Vector3 axis = Sub(pB, pA);
			float len = Length(axis);
			if (len > 1e-6f)
			{
				Vector3 u = Scale(axis, 1f / len);
				Vector3 m = Sub(pOrigin, pA);
				Vector3 dPerp = Sub(pDir, Scale(u, Dot(pDir, u)));
				Vector3 mPerp = Sub(m, Scale(u, Dot(m, u)));
				float a = Dot(dPerp, dPerp);
				float b = Dot(dPerp, mPerp);
				float c = Dot(mPerp, mPerp) - pRadius * pRadius;
				if (a > 1e-12f)
				{
					float disc = b * b - a * c;
					if (disc >= 0)
					{
						float tc = (-b - (float)Math.Sqrt(disc)) / a;
						if (tc >= 0 && tc <= best)
						{
							Vector3 p = Add(pOrigin, Scale(pDir, tc));
							float s = Dot(Sub(p, pA), u);
							if (s >= 0 && s <= len)
							{
								found = true;
								best = tc;
								pNormal = Normalize(Sub(p, Add(pA, Scale(u, s))));
							}
						}
					}
				}
			}
			pDistance = best;
			return found;
		}

		/// <summary>
		/// Möller–Trumbore ray/triangle test, both faces. Returns distance and barycentric u, v.
		/// </summary>
		public static bool RayTriangle(Vector3 pOrigin, Vector3 pDir, Vector3 p0, Vector3 p1, Vector3 p2, float pMaxDist,
			out float pDistance, out float pU, out float pV)
		{
			pDistance = 0;
			pU = 0;
			pV = 0;
			float e1x = p1.x - p0.x, e1y = p1.y - p0.y, e1z = p1.z - p0.z;
			float e2x = p2.x - p0.x, e2y = p2.y - p0.y, e2z = p2.z - p0.z;
			float px = pDir.y * e2z - pDir.z * e2y;
			float py = pDir.z * e2x - pDir.x * e2z;
			float pz = pDir.x * e2y - pDir.y * e2x;
			float det = e1x * px + e1y * py + e1z * pz;
			if (det > -1e-12f && det < 1e-12f)
			{
				return false;
			}
			float inv = 1f / det;
			float tx = pOrigin.x - p0.x, ty = pOrigin.y - p0.y, tz = pOrigin.z - p0.z;
			float u = (tx * px + ty * py + tz * pz) * inv;
			if (u < 0f || u > 1f)
			{
				return false;
			}
			float qx = ty * e1z - tz * e1y;
			float qy = tz * e1x - tx * e1z;
			float qz = tx * e1y - ty * e1x;
			float v = (pDir.x * qx + pDir.y * qy + pDir.z * qz) * inv;
			if (v < 0f || u + v > 1f)
			{
				return false;
			}
			float t = (e2x * qx + e2y * qy + e2z * qz) * inv;
			if (t < 0f || t > pMaxDist)
			{
				return false;
			}
			pDistance = t;
			pU = u;
			pV = v;
			return true;
		}

		/// <summary>
		/// Squared distance from a point to a segment.
		/// </summary>
		public static float SqrDistancePointSegment(Vector3 pPoint, Vector3 pA, Vector3 pB)
		{
			return SqrLength(Sub(pPoint, ClosestPointSegment(pPoint, pA, pB)));
		}

		/// <summary>
		/// The point of segment pA-pB closest to a point.
		/// </summary>
		public static Vector3 ClosestPointSegment(Vector3 pPoint, Vector3 pA, Vector3 pB)
		{
			Vector3 ab = Sub(pB, pA);
			float len2 = Dot(ab, ab);
			if (len2 < 1e-12f)
			{
				return pA;
			}
			float t = Dot(Sub(pPoint, pA), ab) / len2;
			t = t < 0 ? 0 : t > 1 ? 1 : t;
			return Add(pA, Scale(ab, t));
		}

		/// <summary>
		/// The point of a triangle closest to a point (Ericson, Real-Time Collision Detection 5.1.5).
		/// </summary>
		public static Vector3 ClosestPointTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
		{
			Vector3 ab = Sub(b, a), ac = Sub(c, a), ap = Sub(p, a);
			float d1 = Dot(ab, ap), d2 = Dot(ac, ap);
			if (d1 <= 0 && d2 <= 0)
			{
				return a;
			}
			Vector3 bp = Sub(p, b);
			float d3 = Dot(ab, bp), d4 = Dot(ac, bp);
			if (d3 >= 0 && d4 <= d3)
			{
				return b;
			}
			float vc = d1 * d4 - d3 * d2;
			if (vc <= 0 && d1 >= 0 && d3 <= 0)
			{
				return Add(a, Scale(ab, d1 / (d1 - d3)));
			}
			Vector3 cp = Sub(p, c);
			float d5 = Dot(ab, cp), d6 = Dot(ac, cp);
			if (d6 >= 0 && d5 <= d6)
			{
				return c;
			}
			float vb = d5 * d2 - d1 * d6;
			if (vb <= 0 && d2 >= 0 && d6 <= 0)
			{
				return Add(a, Scale(ac, d2 / (d2 - d6)));
			}
			float va = d3 * d6 - d5 * d4;
			if (va <= 0 && (d4 - d3) >= 0 && (d5 - d6) >= 0)
			{
				return Add(b, Scale(Sub(c, b), (d4 - d3) / ((d4 - d3) + (d5 - d6))));
			}
			float denom = 1f / (va + vb + vc);
			float v = vb * denom, w = vc * denom;
			return Add(a, Add(Scale(ab, v), Scale(ac, w)));
		}

		/// <summary>
		/// Time interval along motion pVel (t in 0..1 over the whole motion) in which the
		/// projections on pAxis overlap by more than c_Epsilon. Returns false when never.
		/// </summary>
		private static bool AxisInterval(Vector3 pAxis, float pBoxCenter, float pBoxRadius, float pMin, float pMax, float pVel,
			ref float pEnter, ref float pExit, ref Vector3 pEnterAxis, ref float pEnterSign)
		{
			float lo = pMin - pBoxRadius - pBoxCenter + c_Epsilon;
			float hi = pMax + pBoxRadius - pBoxCenter - c_Epsilon;
			if (lo > hi)
			{
				return false;
			}
			if (Math.Abs(pVel) < 1e-12f)
			{
				return lo <= 0 && hi >= 0;
			}
			float t1 = lo / pVel;
			float t2 = hi / pVel;
			// The side the box comes from decides the contact normal: moving up the axis it
			// touches the low side of the other shape (normal -axis).
			float sign = pVel > 0 ? -1f : 1f;
			if (t1 > t2)
			{
				float tmp = t1;
				t1 = t2;
				t2 = tmp;
			}
			if (t1 > pEnter)
			{
				pEnter = t1;
				pEnterAxis = pAxis;
				pEnterSign = sign;
			}
			if (t2 < pExit)
			{
				pExit = t2;
			}
			return pEnter <= pExit;
		}

		/// <summary>
		/// Swept separating-axis test of a box moving by pMotion against a triangle.
		/// Result: 1 = first contact at pTime (0..1) with normal pNormal (against the motion),
		/// 0 = no contact within the motion, -1 = already overlapping at the start.
		/// pMotion zero gives an overlap test (-1 or 0).
		/// </summary>
		public static int SweepObbTriangle(in SObb pBox, Vector3 pMotion, Vector3 a, Vector3 b, Vector3 c, out float pTime, out Vector3 pNormal)
		{
			pTime = 0;
			pNormal = new Vector3(0, 0, 0);
			float enter = float.NegativeInfinity;
			float exit = float.PositiveInfinity;
			float sign = 0;
			Vector3 enterAxis = new Vector3(0, 0, 0);
			Vector3 e0 = Sub(b, a), e1 = Sub(c, b), e2 = Sub(a, c);
			Vector3 faceNormal = Cross(e0, Sub(c, a));
			// Triangle normal.
			if (SqrLength(faceNormal) > 1e-16f)
			{
				Vector3 n = Normalize(faceNormal);
				if (!TestTriangleAxis(n, pBox, pMotion, a, b, c, ref enter, ref exit, ref enterAxis, ref sign))
				{
					return 0;
				}
			}
			// Box face axes.
			for (int i = 0; i < 3; i++)
			{
				if (!TestTriangleAxis(pBox.Axis(i), pBox, pMotion, a, b, c, ref enter, ref exit, ref enterAxis, ref sign))
				{
					return 0;
				}
			}
			// Edge cross products.
			for (int i = 0; i < 3; i++)
			{
				Vector3 boxAxis = pBox.Axis(i);
				for (int j = 0; j < 3; j++)
				{
					Vector3 edge = j == 0 ? e0 : j == 1 ? e1 : e2;
					Vector3 axis = Cross(boxAxis, edge);
					float len2 = SqrLength(axis);
					if (len2 < 1e-10f)
					{
						continue;
					}
					axis = Scale(axis, 1f / (float)Math.Sqrt(len2));
					if (!TestTriangleAxis(axis, pBox, pMotion, a, b, c, ref enter, ref exit, ref enterAxis, ref sign))
					{
						return 0;
					}
				}
			}
			// Faces of the swept volume: axes across the motion (the projections stay fixed, so
			// these are plain overlap tests that remove false contacts when passing corners).
			if (SqrLength(pMotion) > 0)
			{
				for (int j = 0; j < 6; j++)
				{
					Vector3 other = j == 0 ? e0 : j == 1 ? e1 : j == 2 ? e2 : pBox.Axis(j - 3);
					Vector3 axis = Cross(pMotion, other);
					float len2 = SqrLength(axis);
					if (len2 < 1e-10f)
					{
						continue;
					}
					axis = Scale(axis, 1f / (float)Math.Sqrt(len2));
					if (!TestTriangleAxis(axis, pBox, pMotion, a, b, c, ref enter, ref exit, ref enterAxis, ref sign))
					{
						return 0;
					}
				}
			}
			return Classify(enter, exit, enterAxis, sign, out pTime, out pNormal);
		}

		private static bool TestTriangleAxis(Vector3 pAxis, in SObb pBox, Vector3 pMotion, Vector3 a, Vector3 b, Vector3 c,
			ref float pEnter, ref float pExit, ref Vector3 pEnterAxis, ref float pSign)
		{
			float pa = Dot(a, pAxis), pb = Dot(b, pAxis), pc = Dot(c, pAxis);
			float min = Math.Min(pa, Math.Min(pb, pc));
			float max = Math.Max(pa, Math.Max(pb, pc));
			return AxisInterval(pAxis, Dot(pBox.center, pAxis), pBox.ProjectRadius(pAxis), min, max, Dot(pMotion, pAxis),
				ref pEnter, ref pExit, ref pEnterAxis, ref pSign);
		}

		/// <summary>
		/// Swept separating-axis test of box pBox moving by pMotion against the static box pOther.
		/// Same results as SweepObbTriangle.
		/// </summary>
		public static int SweepObbObb(in SObb pBox, Vector3 pMotion, in SObb pOther, out float pTime, out Vector3 pNormal)
		{
			pTime = 0;
			pNormal = new Vector3(0, 0, 0);
			float enter = float.NegativeInfinity;
			float exit = float.PositiveInfinity;
			float sign = 0;
			Vector3 enterAxis = new Vector3(0, 0, 0);
			for (int i = 0; i < 3; i++)
			{
				if (!TestBoxAxis(pOther.Axis(i), pBox, pMotion, pOther, ref enter, ref exit, ref enterAxis, ref sign))
				{
					return 0;
				}
			}
			for (int i = 0; i < 3; i++)
			{
				if (!TestBoxAxis(pBox.Axis(i), pBox, pMotion, pOther, ref enter, ref exit, ref enterAxis, ref sign))
				{
					return 0;
				}
			}
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					Vector3 axis = Cross(pBox.Axis(i), pOther.Axis(j));
					float len2 = SqrLength(axis);
					if (len2 < 1e-10f)
					{
						continue;
					}
					axis = Scale(axis, 1f / (float)Math.Sqrt(len2));
					if (!TestBoxAxis(axis, pBox, pMotion, pOther, ref enter, ref exit, ref enterAxis, ref sign))
					{
						return 0;
					}
				}
			}
			// Faces of the swept volume (see SweepObbTriangle).
			if (SqrLength(pMotion) > 0)
			{
				for (int j = 0; j < 6; j++)
				{
					Vector3 axis = Cross(pMotion, j < 3 ? pOther.Axis(j) : pBox.Axis(j - 3));
					float len2 = SqrLength(axis);
					if (len2 < 1e-10f)
					{
						continue;
					}
					axis = Scale(axis, 1f / (float)Math.Sqrt(len2));
					if (!TestBoxAxis(axis, pBox, pMotion, pOther, ref enter, ref exit, ref enterAxis, ref sign))
					{
						return 0;
					}
				}
			}
			return Classify(enter, exit, enterAxis, sign, out pTime, out pNormal);
		}

		private static bool TestBoxAxis(Vector3 pAxis, in SObb pBox, Vector3 pMotion, in SObb pOther,
			ref float pEnter, ref float pExit, ref Vector3 pEnterAxis, ref float pSign)
		{
			float oc = Dot(pOther.center, pAxis);
			float or = pOther.ProjectRadius(pAxis);
			return AxisInterval(pAxis, Dot(pBox.center, pAxis), pBox.ProjectRadius(pAxis), oc - or, oc + or, Dot(pMotion, pAxis),
				ref pEnter, ref pExit, ref pEnterAxis, ref pSign);
		}

		private static int Classify(float pEnter, float pExit, Vector3 pEnterAxis, float pSign, out float pTime, out Vector3 pNormal)
		{
			pTime = 0;
			pNormal = new Vector3(0, 0, 0);
			if (pEnter > pExit || pExit < 0)
			{
				return 0;
			}
			if (pEnter < 0 || float.IsNegativeInfinity(pEnter))
			{
				return -1;
			}
			if (pEnter > 1)
			{
				return 0;
			}
			pTime = pEnter;
			pNormal = Scale(pEnterAxis, pSign);
			return 1;
		}

		/// <summary>
		/// Static overlap of a box and a triangle (touching within c_Epsilon does not count).
		/// </summary>
		public static bool OverlapObbTriangle(in SObb pBox, Vector3 a, Vector3 b, Vector3 c)
		{
			return SweepObbTriangle(pBox, new Vector3(0, 0, 0), a, b, c, out _, out _) == -1;
		}

		/// <summary>
		/// Static overlap of two boxes (touching within c_Epsilon does not count).
		/// </summary>
		public static bool OverlapObbObb(in SObb pA, in SObb pB)
		{
			return SweepObbObb(pA, new Vector3(0, 0, 0), pB, out _, out _) == -1;
		}

		/// <summary>
		/// The smallest translation that pushes box pA out of box pB (separating-axis minimum).
		/// </summary>
		public static Vector3 PenetrationObbObb(in SObb pA, in SObb pB)
		{
			Vector3 best = new Vector3(0, 0, 0);
			float bestDepth = float.PositiveInfinity;
			Vector3 d = Sub(pA.center, pB.center);
			for (int k = 0; k < 6; k++)
			{
				Vector3 axis = k < 3 ? pB.Axis(k) : pA.Axis(k - 3);
				float dist = Dot(d, axis);
				float depth = pA.ProjectRadius(axis) + pB.ProjectRadius(axis) - Math.Abs(dist);
				if (depth <= 0)
				{
					return new Vector3(0, 0, 0);
				}
				if (depth < bestDepth)
				{
					bestDepth = depth;
					best = Scale(axis, dist >= 0 ? depth : -depth);
				}
			}
			return best;
		}
	}
}
