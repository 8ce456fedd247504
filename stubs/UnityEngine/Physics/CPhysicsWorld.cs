// Stand-in for Unity's physics scene: the registry of live colliders and rigidbodies, the
// broad phase, the fixed-step simulation (gravity, velocity, stopping on colliders, pushing
// out of overlaps) and the OnCollision*/OnTrigger* messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Physics scene of the stand-in. Colliders and rigidbodies join it when they become live
	/// (active object, enabled) and leave when they stop being live.
	/// </summary>
	internal static class CPhysicsWorld
	{
		/// <summary>Gap kept between a body and what it rests on.</summary>
		private const float c_Skin = 2f * CPhysicsMath.c_Epsilon;
		/// <summary>Distance within which shapes count as touching for messages.</summary>
		private const float c_ContactDistance = 0.01f;
		/// <summary>Longest sweep considered (for infinite distances).</summary>
		private const float c_MaxSweep = 1000f;

		private static readonly List<Collider> s_Colliders = new List<Collider>();
		private static readonly HashSet<Collider> s_ColliderSet = new HashSet<Collider>(CReferenceComparer<Collider>.Instance);
		private static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();
		private static readonly HashSet<Rigidbody> s_BodySet = new HashSet<Rigidbody>(CReferenceComparer<Rigidbody>.Instance);
		private static readonly HashSet<SPair> s_IgnoredPairs = new HashSet<SPair>();
		private static readonly int[] s_LayerCollisionMasks = NewLayerMasks();
		private static Dictionary<SPair, SContact> s_Contacts = new Dictionary<SPair, SContact>();
		private static readonly Dictionary<SPair, SContact> s_StepContacts = new Dictionary<SPair, SContact>();
		private static bool s_Subscribed;

		/// <summary>Number of the current (or last) simulation step.</summary>
		internal static int StepStamp;
		/// <summary>True while a simulation step runs.</summary>
		internal static bool InStep;

		/// <summary>Changes whenever a component that can be a rigidbody joins or leaves.</summary>
		internal static int BodyEpoch;

		/// <summary>
		/// An unordered pair of colliders compared by reference.
		/// </summary>
		internal struct SPair : IEquatable<SPair>
		{
			public readonly Collider a;
			public readonly Collider b;

			public SPair(Collider pA, Collider pB)
			{
				if (RuntimeHelpers.GetHashCode(pA) <= RuntimeHelpers.GetHashCode(pB))
				{
					a = pA;
					b = pB;
				}
				else
				{
					a = pB;
					b = pA;
				}
			}

			public bool Equals(SPair pOther)
			{
				return (ReferenceEquals(a, pOther.a) && ReferenceEquals(b, pOther.b))
					|| (ReferenceEquals(a, pOther.b) && ReferenceEquals(b, pOther.a));
			}

			public override bool Equals(object pObj)
			{
				return pObj is SPair other && Equals(other);
			}

			public override int GetHashCode()
			{
				return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
			}
		}

		/// <summary>
		/// A contact between two colliders: whether it is a trigger contact, a world point and
		/// a normal pointing from b to a.
		/// </summary>
		private struct SContact
		{
			public bool trigger;
			public Vector3 point;
			public Vector3 normalTowardA;
			public Collider a;
		}

		/// <summary>
		/// Reference equality for engine objects (whose == follows Unity's fake null).
		/// </summary>
		private sealed class CReferenceComparer<T> : IEqualityComparer<T> where T : class
		{
			public static readonly CReferenceComparer<T> Instance = new CReferenceComparer<T>();

			public bool Equals(T pA, T pB)
			{
				return ReferenceEquals(pA, pB);
			}

			public int GetHashCode(T pObj)
			{
				return RuntimeHelpers.GetHashCode(pObj);
			}
		}

		private static int[] NewLayerMasks()
		{
			var masks = new int[32];
			for (int i = 0; i < 32; i++)
			{
				masks[i] = -1;
			}
			return masks;
		}

		#region Registry

		/// <summary>
		/// Joins the frame loop (FixedStepped) and EngineHost.Reset once anything physical exists or
		/// a setting changed.
		/// </summary>
		internal static void EnsureSubscribed()
		{
			if (s_Subscribed)
			{
				return;
			}
			EngineHost.FixedStepped -= Step;
			EngineHost.FixedStepped += Step;
			EngineHost.Resetting -= Reset;
			EngineHost.Resetting += Reset;
			s_Subscribed = true;
		}

		/// <summary>
		/// Clears the physics scene and settings (EngineHost.Reset).
		/// </summary>
		internal static void Reset()
		{
			s_Colliders.Clear();
			s_ColliderSet.Clear();
			s_Bodies.Clear();
			s_BodySet.Clear();
			s_IgnoredPairs.Clear();
			s_Contacts.Clear();
			s_StepContacts.Clear();
			BodyEpoch++;
			for (int i = 0; i < 32; i++)
			{
				s_LayerCollisionMasks[i] = -1;
			}
			Physics.ResetSettings();
			EngineHost.FixedStepped -= Step;
			EngineHost.Resetting -= Reset;
			s_Subscribed = false;
		}

		internal static void Register(Collider pCollider)
		{
			EnsureSubscribed();
			if (s_ColliderSet.Add(pCollider))
			{
				s_Colliders.Add(pCollider);
			}
		}

		internal static void Unregister(Collider pCollider)
		{
			if (s_ColliderSet.Remove(pCollider))
			{
				s_Colliders.Remove(pCollider);
			}
		}

		internal static void Register(Rigidbody pBody)
		{
			EnsureSubscribed();
			BodyEpoch++;
			if (s_BodySet.Add(pBody))
			{
				s_Bodies.Add(pBody);
			}
		}

		internal static void Unregister(Rigidbody pBody)
		{
			BodyEpoch++;
			if (s_BodySet.Remove(pBody))
			{
				s_Bodies.Remove(pBody);
			}
		}

		internal static bool GetIgnoreCollision(Collider pA, Collider pB)
		{
			return s_IgnoredPairs.Count > 0 && s_IgnoredPairs.Contains(new SPair(pA, pB));
		}

		/// <summary>
		/// Layers a layer collides with.
		/// </summary>
		internal static int LayerCollisionMask(int pLayer)
		{
			return s_LayerCollisionMasks[pLayer & 31];
		}

		#endregion

		#region Queries

		private static bool HitsTriggers(QueryTriggerInteraction pQuery)
		{
			return pQuery == QueryTriggerInteraction.Collide || (pQuery == QueryTriggerInteraction.UseGlobal && Physics.queriesHitTriggers);
		}

		/// <summary>
		/// Live, enabled, on a layer in the mask, and not a trigger unless triggers are wanted.
		/// </summary>
		private static bool Accept(Collider pCollider, int pMask, bool pTriggers)
		{
			if (!pCollider.enabled || (pCollider.isTrigger && !pTriggers))
			{
				return false;
			}
			GameObject go = pCollider.gameObject;
			return !ReferenceEquals(go, null) && (pMask & (1 << (go.layer & 31))) != 0;
		}

		/// <summary>
		/// Nearest hit of a ray (pDirection need not be unit).
		/// </summary>
		internal static bool Raycast(Vector3 pOrigin, Vector3 pDirection, float pMaxDistance, int pMask, QueryTriggerInteraction pQuery,
			out RaycastHit pHit)
		{
			pHit = default(RaycastHit);
			Vector3 dir = CPhysicsMath.Normalize(pDirection);
			if (CPhysicsMath.SqrLength(dir) == 0 || !(pMaxDistance >= 0))
			{
				return false;
			}
			bool triggers = HitsTriggers(pQuery);
			Vector3 inv = CPhysicsMath.InverseDirection(dir);
			float best = pMaxDistance;
			bool found = false;
			RaycastHit hit = default(RaycastHit);
			for (int i = 0; i < s_Colliders.Count; i++)
			{
				Collider collider = s_Colliders[i];
				if (!Accept(collider, pMask, triggers) || !collider.Refresh())
				{
					continue;
				}
				if (!CPhysicsMath.RayAabb(pOrigin, inv, collider.m_AabbMin, collider.m_AabbMax, best, out _))
				{
					continue;
				}
				if (collider.RaycastShape(pOrigin, dir, best, ref hit))
				{
					best = hit.m_Distance;
					pHit = hit;
					found = true;
				}
			}
			return found;
		}

		/// <summary>
		/// Every collider a ray hits (nearest hit on each), unsorted as in Unity.
		/// </summary>
		internal static RaycastHit[] RaycastAll(Vector3 pOrigin, Vector3 pDirection, float pMaxDistance, int pMask, QueryTriggerInteraction pQuery)
		{
			var hits = new List<RaycastHit>();
			Vector3 dir = CPhysicsMath.Normalize(pDirection);
			if (CPhysicsMath.SqrLength(dir) == 0 || !(pMaxDistance >= 0))
			{
				return hits.ToArray();
			}
			bool triggers = HitsTriggers(pQuery);
			Vector3 inv = CPhysicsMath.InverseDirection(dir);
			for (int i = 0; i < s_Colliders.Count; i++)
			{
				Collider collider = s_Colliders[i];
				if (!Accept(collider, pMask, triggers) || !collider.Refresh())
				{
					continue;
				}
				if (!CPhysicsMath.RayAabb(pOrigin, inv, collider.m_AabbMin, collider.m_AabbMax, pMaxDistance, out _))
				{
					continue;
				}
				RaycastHit hit = default(RaycastHit);
				if (collider.RaycastShape(pOrigin, dir, pMaxDistance, ref hit))
				{
					hits.Add(hit);
				}
			}
			return hits.ToArray();
		}

		/// <summary>
		/// Colliders overlapping a world box.
		/// </summary>
		internal static List<Collider> OverlapBox(in SObb pBox, int pMask, QueryTriggerInteraction pQuery, bool pFirstOnly)
		{
			var result = new List<Collider>();
			bool triggers = HitsTriggers(pQuery);
			pBox.GetAabb(out Vector3 min, out Vector3 max);
			for (int i = 0; i < s_Colliders.Count; i++)
			{
				Collider collider = s_Colliders[i];
				if (!Accept(collider, pMask, triggers) || !collider.Refresh())
				{
					continue;
				}
				if (CPhysicsMath.AabbOverlap(min, max, collider.m_AabbMin, collider.m_AabbMax) && collider.OverlapBox(pBox))
				{
					result.Add(collider);
					if (pFirstOnly)
					{
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Sweeps a world box; colliders overlapping at the start and those in pExclude are
		/// skipped. Returns the nearest hit (distance along the unit direction).
		/// </summary>
		internal static bool BoxCast(in SObb pBox, Vector3 pDirection, float pMaxDistance, int pMask, bool pTriggers,
			Rigidbody pExclude, List<RaycastHit> pAll, out RaycastHit pHit)
		{
			pHit = default(RaycastHit);
			Vector3 dir = CPhysicsMath.Normalize(pDirection);
			if (CPhysicsMath.SqrLength(dir) == 0 || !(pMaxDistance > 0))
			{
				return false;
			}
			float distance = Math.Min(pMaxDistance, c_MaxSweep);
			Vector3 motion = CPhysicsMath.Scale(dir, distance);
			pBox.GetAabb(out Vector3 min0, out Vector3 max0);
			Vector3 min = CPhysicsMath.Min(min0, CPhysicsMath.Add(min0, motion));
			Vector3 max = CPhysicsMath.Max(max0, CPhysicsMath.Add(max0, motion));
			float bestTime = float.PositiveInfinity;
			bool found = false;
			for (int i = 0; i < s_Colliders.Count; i++)
			{
				Collider collider = s_Colliders[i];
				if (!Accept(collider, pMask, pTriggers) || !collider.Refresh())
				{
					continue;
				}
				if (!ReferenceEquals(pExclude, null) && ReferenceEquals(collider.attachedRigidbody, pExclude))
				{
					continue;
				}
				if (!CPhysicsMath.AabbOverlap(min, max, collider.m_AabbMin, collider.m_AabbMax))
				{
					continue;
				}
				if (!collider.SweepBox(pBox, motion, out float time, out Vector3 normal, out Vector3 point))
				{
					continue;
				}
				RaycastHit hit = default(RaycastHit);
				hit.m_Collider = collider;
				// Contact counts from a penetration of c_Epsilon; the distance reported is to the touch.
				hit.m_Distance = Math.Max(0f, time * distance - CPhysicsMath.c_Epsilon);
				hit.m_Normal = normal;
				hit.m_Point = point;
				pAll?.Add(hit);
				if (time < bestTime)
				{
					bestTime = time;
					pHit = hit;
					found = true;
				}
			}
			return found;
		}

		/// <summary>
		/// The colliders that make up a body: live, enabled, attached to it.
		/// </summary>
		private static List<Collider> BodyColliders(Rigidbody pBody, bool pIncludeTriggers)
		{
			var result = new List<Collider>();
			foreach (Collider collider in pBody.GetComponentsInChildren<Collider>())
			{
				if (!collider.enabled || (!pIncludeTriggers && collider.isTrigger) || !s_ColliderSet.Contains(collider))
				{
					continue;
				}
				if (ReferenceEquals(collider.attachedRigidbody, pBody))
				{
					result.Add(collider);
				}
			}
			return result;
		}

		/// <summary>
		/// Rigidbody.SweepTest: the body's solid colliders swept as boxes.
		/// </summary>
		internal static bool SweepBody(Rigidbody pBody, Vector3 pDirection, float pMaxDistance, QueryTriggerInteraction pQuery, out RaycastHit pHit)
		{
			pHit = default(RaycastHit);
			bool found = false;
			int mask = LayerCollisionMask(pBody.gameObject.layer);
			bool triggers = HitsTriggers(pQuery);
			foreach (Collider own in BodyColliders(pBody, false))
			{
				if (!own.Refresh())
				{
					continue;
				}
				if (BoxCast(own.MovingBox(), pDirection, pMaxDistance, mask, triggers, pBody, null, out RaycastHit hit)
					&& (!found || hit.m_Distance < pHit.m_Distance) && !GetIgnoreCollision(own, hit.m_Collider))
				{
					pHit = hit;
					found = true;
				}
			}
			return found;
		}

		#endregion

		#region Simulation

		/// <summary>
		/// One fixed step: moves non-kinematic bodies, then sends contact messages.
		/// </summary>
		internal static void Step(float pDeltaTime)
		{
			if (s_Bodies.Count == 0 && s_Contacts.Count == 0)
			{
				return;
			}
			s_StepContacts.Clear();
			StepStamp++;
			InStep = true;
			try
			{
				Rigidbody[] bodies = s_Bodies.ToArray();
				foreach (Rigidbody body in bodies)
				{
					if (body == null || !s_BodySet.Contains(body) || body.isKinematic || body.m_Sleeping)
					{
						continue;
					}
					Integrate(body, pDeltaTime);
				}
				DetectContacts();
			}
			finally
			{
				InStep = false;
			}
			SendMessages();
		}

		private static void Integrate(Rigidbody pBody, float pDeltaTime)
		{
			Vector3 v = pBody.m_Velocity;
			v = CPhysicsMath.Add(v, CPhysicsMath.Scale(pBody.m_PendingAcceleration, pDeltaTime));
			pBody.m_PendingAcceleration = new Vector3(0, 0, 0);
			if (pBody.useGravity)
			{
				v = CPhysicsMath.Add(v, CPhysicsMath.Scale(Physics.gravity, pDeltaTime));
			}
			v = CPhysicsMath.Scale(v, Math.Max(0f, 1f - pBody.drag * pDeltaTime));
			RigidbodyConstraints constraints = pBody.constraints;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
			pBody.m_Velocity = v;

			var own = new List<Collider>();
			var boxes = new List<SObb>();
			if (pBody.detectCollisions)
			{
				foreach (Collider collider in BodyColliders(pBody, false))
				{
					if (collider.RefreshNow())
					{
						own.Add(collider);
						boxes.Add(collider.MovingBox());
					}
				}
			}
			Vector3 motion = CPhysicsMath.Scale(v, pDeltaTime);
			Vector3 offset = new Vector3(0, 0, 0);
			int mask = LayerCollisionMask(pBody.gameObject.layer);
			// Axis by axis (vertical first), so a body slides along floors and walls.
			for (int k = 0; k < 3; k++)
			{
				int axis = k == 0 ? 1 : k == 1 ? 0 : 2;
				float d = axis == 0 ? motion.x : axis == 1 ? motion.y : motion.z;
				if (Math.Abs(d) < 1e-9f)
				{
					continue;
				}
				Vector3 unit = axis == 0 ? new Vector3(1, 0, 0) : axis == 1 ? new Vector3(0, 1, 0) : new Vector3(0, 0, 1);
				Vector3 axisMotion = CPhysicsMath.Scale(unit, d);
				float travel = d;
				bool hitAny = false;
				for (int b = 0; b < boxes.Count; b++)
				{
					SObb box = boxes[b].Moved(offset);
					if (!FirstBlocking(pBody, own[b], box, axisMotion, mask, out float time, out Collider other, out Vector3 normal, out Vector3 point))
					{
						continue;
					}
					float allowed = Math.Max(0f, time * Math.Abs(d) - c_Skin) * Math.Sign(d);
					if (Math.Abs(allowed) < Math.Abs(travel))
					{
						travel = allowed;
					}
					hitAny = true;
					RecordContact(own[b], other, false, point, normal);
				}
				if (hitAny)
				{
					if (axis == 0) v.x = 0;
					else if (axis == 1) v.y = 0;
					else v.z = 0;
				}
				offset = CPhysicsMath.Add(offset, CPhysicsMath.Scale(unit, travel));
			}
			var inner = new List<SObb>(own.Count);
			foreach (Collider collider in own)
			{
				inner.Add(collider.InnerBox());
			}
			Vector3 push = Depenetrate(pBody, own, inner, offset, mask, pDeltaTime);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) push.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) push.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) push.z = 0;
			if (push.x * v.x < 0) v.x = 0;
			if (push.y * v.y < 0) v.y = 0;
			if (push.z * v.z < 0) v.z = 0;
			offset = CPhysicsMath.Add(offset, push);
			pBody.m_Velocity = v;
			if (CPhysicsMath.SqrLength(offset) > 0)
			{
				Transform transform = pBody.transform;
				transform.position = CPhysicsMath.Add(transform.position, offset);
				// Re-read every collider of the body (triggers too) so later bodies in this step
				// see where it is now.
				foreach (Collider collider in BodyColliders(pBody, true))
				{
					collider.RefreshNow();
				}
			}
		}

		/// <summary>
		/// A collider blocks a body when both are solid, enabled, on colliding layers, not
		/// ignored, and the other is not part of the body.
		/// </summary>
		private static bool Blocks(Rigidbody pBody, Collider pOwn, Collider pOther, int pMask)
		{
			if (ReferenceEquals(pOther, pOwn) || !pOther.enabled || pOther.isTrigger)
			{
				return false;
			}
			GameObject go = pOther.gameObject;
			if ((pMask & (1 << (go.layer & 31))) == 0)
			{
				return false;
			}
			Rigidbody otherBody = pOther.attachedRigidbody;
			if (ReferenceEquals(otherBody, pBody) || (!ReferenceEquals(otherBody, null) && !otherBody.detectCollisions))
			{
				return false;
			}
			return !GetIgnoreCollision(pOwn, pOther);
		}

		private static bool FirstBlocking(Rigidbody pBody, Collider pOwn, in SObb pBox, Vector3 pMotion, int pMask,
			out float pTime, out Collider pOther, out Vector3 pNormal, out Vector3 pPoint)
		{
			pTime = float.PositiveInfinity;
			pOther = null;
			pNormal = new Vector3(0, 0, 0);
			pPoint = pBox.center;
			pBox.GetAabb(out Vector3 min0, out Vector3 max0);
			Vector3 min = CPhysicsMath.Min(min0, CPhysicsMath.Add(min0, pMotion));
			Vector3 max = CPhysicsMath.Max(max0, CPhysicsMath.Add(max0, pMotion));
			for (int i = 0; i < s_Colliders.Count; i++)
			{
				Collider other = s_Colliders[i];
				if (!Blocks(pBody, pOwn, other, pMask) || !other.Refresh())
				{
					continue;
				}
				if (!CPhysicsMath.AabbOverlap(min, max, other.m_AabbMin, other.m_AabbMax))
				{
					continue;
				}
				if (other.SweepBox(pBox, pMotion, out float time, out Vector3 normal, out Vector3 point) && time < pTime)
				{
					pTime = time;
					pOther = other;
					pNormal = normal;
					pPoint = point;
				}
			}
			return !ReferenceEquals(pOther, null);
		}

		/// <summary>
		/// Push that moves the body's boxes out of the solid colliders they overlap, limited by
		/// maxDepenetrationVelocity.
		/// </summary>
		private static Vector3 Depenetrate(Rigidbody pBody, List<Collider> pOwn, List<SObb> pBoxes, Vector3 pOffset, int pMask, float pDeltaTime)
		{
			Vector3 pos = new Vector3(0, 0, 0);
			Vector3 neg = new Vector3(0, 0, 0);
			Vector3 bodyPos = new Vector3(0, 0, 0);
			Vector3 bodyNeg = new Vector3(0, 0, 0);
			for (int b = 0; b < pBoxes.Count; b++)
			{
				SObb box = pBoxes[b].Moved(pOffset);
				box.GetAabb(out Vector3 min, out Vector3 max);
				for (int i = 0; i < s_Colliders.Count; i++)
				{
					Collider other = s_Colliders[i];
					if (!Blocks(pBody, pOwn[b], other, pMask) || !other.Refresh())
					{
						continue;
					}
					if (!CPhysicsMath.AabbOverlap(min, max, other.m_AabbMin, other.m_AabbMax))
					{
						continue;
					}
					Vector3 push = other.Depenetrate(box);
					if (CPhysicsMath.SqrLength(push) > 0)
					{
						if (ReferenceEquals(other.attachedRigidbody, null))
						{
							pos = CPhysicsMath.Max(pos, push);
							neg = CPhysicsMath.Min(neg, push);
						}
						else
						{
							bodyPos = CPhysicsMath.Max(bodyPos, push);
							bodyNeg = CPhysicsMath.Min(bodyNeg, push);
						}
						RecordContact(pOwn[b], other, false, other.ClosestPointShape(box.center), CPhysicsMath.Normalize(push));
					}
				}
			}
			Vector3 total = CPhysicsMath.Add(pos, neg);
			// Static colliders do not give way, as in Unity's solver: another body's push is
			// dropped where it would drive this one into them (through a thin door, say).
			Vector3 shove = CPhysicsMath.Add(bodyPos, bodyNeg);
			if (CPhysicsMath.SqrLength(shove) > 0 && !OverlapsStatic(pBody, pOwn, pBoxes, CPhysicsMath.Add(pOffset, CPhysicsMath.Add(total, shove)), pMask))
			{
				total = CPhysicsMath.Add(total, shove);
			}
			float length = CPhysicsMath.Length(total);
			float limit = Math.Max(pBody.maxDepenetrationVelocity * pDeltaTime, 0f);
			if (length > limit && length > 0)
			{
				total = CPhysicsMath.Scale(total, limit / length);
			}
			return total;
		}

		/// <summary>
		/// Whether the body's boxes moved by pOffset overlap a solid collider that has no body.
		/// </summary>
		private static bool OverlapsStatic(Rigidbody pBody, List<Collider> pOwn, List<SObb> pBoxes, Vector3 pOffset, int pMask)
		{
			for (int b = 0; b < pBoxes.Count; b++)
			{
				SObb box = pBoxes[b].Moved(pOffset);
				box.GetAabb(out Vector3 min, out Vector3 max);
				foreach (Collider other in s_Colliders)
				{
					if (ReferenceEquals(other.attachedRigidbody, null) && Blocks(pBody, pOwn[b], other, pMask) && other.Refresh()
						&& CPhysicsMath.AabbOverlap(min, max, other.m_AabbMin, other.m_AabbMax) && other.OverlapBox(box))
					{
						return true;
					}
				}
			}
			return false;
		}

		private static void RecordContact(Collider pA, Collider pB, bool pTrigger, Vector3 pPoint, Vector3 pNormalTowardA)
		{
			var pair = new SPair(pA, pB);
			if (s_StepContacts.ContainsKey(pair))
			{
				return;
			}
			SContact contact;
			contact.trigger = pTrigger;
			contact.point = pPoint;
			contact.normalTowardA = pNormalTowardA;
			contact.a = pA;
			s_StepContacts[pair] = contact;
		}

		/// <summary>
		/// Finds the touching and trigger pairs of every live body.
		/// </summary>
		private static void DetectContacts()
		{
			foreach (Rigidbody body in s_Bodies.ToArray())
			{
				if (body == null || !body.detectCollisions)
				{
					continue;
				}
				bool dynamic = !body.isKinematic;
				int mask = LayerCollisionMask(body.gameObject.layer);
				foreach (Collider own in BodyColliders(body, true))
				{
					if (!own.Refresh())
					{
						continue;
					}
					SObb box = own.MovingBox().Inflated(c_ContactDistance);
					box.GetAabb(out Vector3 min, out Vector3 max);
					for (int i = 0; i < s_Colliders.Count; i++)
					{
						Collider other = s_Colliders[i];
						if (ReferenceEquals(other, own) || !other.enabled)
						{
							continue;
						}
						GameObject go = other.gameObject;
						if ((mask & (1 << (go.layer & 31))) == 0)
						{
							continue;
						}
						Rigidbody otherBody = other.attachedRigidbody;
						if (ReferenceEquals(otherBody, body) || (!ReferenceEquals(otherBody, null) && !otherBody.detectCollisions))
						{
							continue;
						}
						bool trigger = own.isTrigger || other.isTrigger;
						// Solid contacts need a moving body on one side; triggers any rigidbody.
						if (!trigger && !dynamic && (ReferenceEquals(otherBody, null) || otherBody.isKinematic))
						{
							continue;
						}
						if (GetIgnoreCollision(own, other) || !other.Refresh())
						{
							continue;
						}
						if (!CPhysicsMath.AabbOverlap(min, max, other.m_AabbMin, other.m_AabbMax) || !other.OverlapBox(box))
						{
							continue;
						}
						var pair = new SPair(own, other);
						if (s_StepContacts.TryGetValue(pair, out SContact existing))
						{
							existing.trigger = trigger;
							s_StepContacts[pair] = existing;
							continue;
						}
						Vector3 point = other.ClosestPointShape(box.center);
						Vector3 normal = CPhysicsMath.Normalize(CPhysicsMath.Sub(box.center, point));
						if (CPhysicsMath.SqrLength(normal) == 0)
						{
							normal = new Vector3(0, 1, 0);
						}
						RecordContact(own, other, trigger, point, normal);
					}
				}
			}
		}

		/// <summary>
		/// Enter messages for new pairs, Exit messages for pairs that ended.
		/// </summary>
		private static void SendMessages()
		{
			var current = new Dictionary<SPair, SContact>(s_StepContacts);
			// Pairs whose colliders left the scene end without messages, as in Unity.
			foreach (var entry in current)
			{
				if (!s_Contacts.ContainsKey(entry.Key))
				{
					Dispatch(entry.Key, entry.Value, true);
				}
			}
			foreach (var entry in s_Contacts)
			{
				if (!current.ContainsKey(entry.Key) && s_ColliderSet.Contains(entry.Key.a) && s_ColliderSet.Contains(entry.Key.b))
				{
					Dispatch(entry.Key, entry.Value, false);
				}
			}
			s_Contacts = current;
		}

		private static void Dispatch(SPair pPair, SContact pContact, bool pEnter)
		{
			Collider a = pContact.a;
			Collider b = ReferenceEquals(pPair.a, a) ? pPair.b : pPair.a;
			if (a == null || b == null)
			{
				return;
			}
			if (pContact.trigger)
			{
				string message = pEnter ? "OnTriggerEnter" : "OnTriggerExit";
				SendToColliderOwners(a, message, b);
				SendToColliderOwners(b, message, a);
				return;
			}
			string name = pEnter ? "OnCollisionEnter" : "OnCollisionExit";
			SendToColliderOwners(a, name, MakeCollision(a, b, pContact.point, pContact.normalTowardA, pEnter));
			SendToColliderOwners(b, name, MakeCollision(b, a, pContact.point, CPhysicsMath.Neg(pContact.normalTowardA), pEnter));
		}

		private static Collision MakeCollision(Collider pThis, Collider pOther, Vector3 pPoint, Vector3 pNormal, bool pWithContacts)
		{
			var collision = new Collision();
			collision.m_Collider = pOther;
			collision.m_Rigidbody = pOther.attachedRigidbody;
			Rigidbody thisBody = pThis.attachedRigidbody;
			Vector3 vThis = ReferenceEquals(thisBody, null) ? new Vector3(0, 0, 0) : thisBody.m_Velocity;
			Vector3 vOther = ReferenceEquals(collision.m_Rigidbody, null) ? new Vector3(0, 0, 0) : collision.m_Rigidbody.m_Velocity;
			if (pWithContacts)
			{
				ContactPoint contact;
				contact.m_Point = pPoint;
				contact.m_Normal = pNormal;
				collision.m_Contacts = new[] { contact };
			}
			return collision;
		}

		/// <summary>
		/// Sends to the collider's object and, when different, its rigidbody's object.
		/// </summary>
		private static void SendToColliderOwners(Collider pCollider, string pMessage, object pArgument)
		{
			GameObject go = pCollider.gameObject;
			CMessageDispatcher.Send(go, pMessage, pArgument);
			Rigidbody body = pCollider.attachedRigidbody;
			if (!ReferenceEquals(body, null) && !ReferenceEquals(body.gameObject, go))
			{
				CMessageDispatcher.Send(body.gameObject, pMessage, pArgument);
			}
		}

		#endregion
	}

	/// <summary>
	/// Sends a physics message (with its argument, or to a parameterless method of that name)
	/// to every MonoBehaviour of an active object, disabled ones included, as Unity does.
	/// Exceptions are handled like those of other script messages.
	/// </summary>
	internal static class CMessageDispatcher
	{
		internal static void Send(GameObject pTarget, string pMessage, object pArgument)
		{
			if (pTarget == null || !pTarget.activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour behaviour in pTarget.GetComponents<MonoBehaviour>())
			{
				if (behaviour == null)
				{
					continue;
				}
				if (!EngineHost.CallMessage(behaviour, pMessage, pArgument))
				{
					EngineHost.CallMessage(behaviour, pMessage);
				}
			}
		}
	}
}
