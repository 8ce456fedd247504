using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// Physics queries made on behalf of a rigidbody, which never report the body's own colliders.
	/// </summary>
	public static class CRigidbodyExtensions
	{
		/// <summary>
		/// Casts a ray and tells whether it hits a collider of another body.
		/// </summary>
		/// <param name="pBody">The body whose own colliders are ignored.</param>
		/// <param name="pOrigin">Start of the ray.</param>
		/// <param name="pDirection">Direction of the ray.</param>
		/// <param name="pDistance">Length of the ray.</param>
		/// <param name="pLayerMask">Layers to test.</param>
		/// <param name="pQuery">Whether triggers count.</param>
		/// <param name="pMinDistance">Hits nearer than this to the origin are ignored.</param>
		public static bool Raycast(this Rigidbody pBody, Vector3 pOrigin, Vector3 pDirection, float pDistance, int pLayerMask,
			QueryTriggerInteraction pQuery, float pMinDistance)
		{
			foreach (RaycastHit hit in Physics.RaycastAll(pOrigin, pDirection, pDistance, pLayerMask, pQuery))
			{
				if (hit.distance >= pMinDistance && hit.collider.attachedRigidbody != pBody)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Tells whether the body's box colliders, moved by pDirection * pDistance, overlap a collider
		/// of another body; with a zero direction this tests the body where it stands.
		/// </summary>
		public static bool SweepTest(this Rigidbody pBody, Vector3 pDirection, float pDistance, QueryTriggerInteraction pQuery)
		{
			foreach (BoxCollider box in pBody.GetComponentsInChildren<BoxCollider>())
			{
				if (!box.enabled || box.isTrigger)
				{
					continue;
				}
				Transform t = box.transform;
				Vector3 center = t.TransformPoint(box.center) + pDirection * pDistance;
				Vector3 halfExtents = Vector3.Scale(box.size, t.lossyScale) * 0.5f;
				foreach (Collider other in Physics.OverlapBox(center, halfExtents, t.rotation, Physics.AllLayers, pQuery))
				{
					if (other.attachedRigidbody != pBody)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
