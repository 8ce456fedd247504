// Stand-in for UnityEngine.Bounds: an axis-aligned 3D box given by centre and extents.
using System;

namespace UnityEngine
{
	/// <summary>An axis-aligned bounding box, as in Unity.</summary>
	[Serializable]
	public partial struct Bounds : IEquatable<Bounds>
	{
		[SerializeField]
		private Vector3 m_Center;
		[SerializeField]
		private Vector3 m_Extent;

		/// <summary>Creates a box from its centre and full size.</summary>
		public Bounds(Vector3 pCenter, Vector3 pSize)
		{
			m_Center = pCenter;
			m_Extent = pSize * 0.5f;
		}
		public Vector3 extents { get { return m_Extent; } }
		public Vector3 min { get { return m_Center - m_Extent; } }
		public Vector3 max { get { return m_Center + m_Extent; } }

		public bool Equals(Bounds pOther) { return m_Center.Equals(pOther.m_Center) && m_Extent.Equals(pOther.m_Extent); }
		public override bool Equals(object pOther) { return pOther is Bounds && Equals((Bounds)pOther); }
		public override int GetHashCode() { return m_Center.GetHashCode() ^ (m_Extent.GetHashCode() << 2); }

		public override string ToString()
		{
			return "Center: " + m_Center + ", Extents: " + m_Extent;
		}
	}
}
