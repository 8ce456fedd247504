// Stand-in for UnityEngine.Rect: an axis-aligned 2D rectangle (x, y is its minimum corner).
using System;

namespace UnityEngine
{
	/// <summary>A 2D rectangle given by position and size, as in Unity.</summary>
	[Serializable]
	public partial struct Rect : IEquatable<Rect>
	{
		[SerializeField]
		private float m_XMin;
		[SerializeField]
		private float m_YMin;
		[SerializeField]
		private float m_Width;
		[SerializeField]
		private float m_Height;

		public Rect(float pX, float pY, float pWidth, float pHeight)
		{
			m_XMin = pX;
			m_YMin = pY;
			m_Width = pWidth;
			m_Height = pHeight;
		}

		public float x { get { return m_XMin; } set { m_XMin = value; } }
		public float y { get { return m_YMin; } set { m_YMin = value; } }
		public float width { get { return m_Width; } set { m_Width = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }

		public Vector2 size
		{
			get { return new Vector2(m_Width, m_Height); }
		}

		public Vector2 min
		{
			get { return new Vector2(xMin, yMin); }
		}

		/// <summary>
		/// With a negative width or height these give the smaller and larger edge, unlike Unity,
		/// whose xMin is x and xMax is x + width, so Contains differs too; Unity's also have
		/// setters.
		/// </summary>
		public float xMin
		{
			get { return Math.Min(m_XMin, m_XMin + m_Width); }
		}

		public float yMin
		{
			get { return Math.Min(m_YMin, m_YMin + m_Height); }
		}

		public float xMax
		{
			get { return Math.Max(m_XMin, m_XMin + m_Width); }
		}

		public float yMax
		{
			get { return Math.Max(m_YMin, m_YMin + m_Height); }
		}

		/// <summary>True when the point lies inside (min edges included, max edges excluded).</summary>
		public bool Contains(Vector2 pPoint)
		{
			return pPoint.x >= xMin && pPoint.x < xMax && pPoint.y >= yMin && pPoint.y < yMax;
		}

		public static bool operator ==(Rect pA, Rect pB)
		{
			return pA.m_XMin == pB.m_XMin && pA.m_YMin == pB.m_YMin && pA.m_Width == pB.m_Width && pA.m_Height == pB.m_Height;
		}

		public static bool operator !=(Rect pA, Rect pB) { return !(pA == pB); }

		public bool Equals(Rect pOther) { return this == pOther; }
		public override bool Equals(object pOther) { return pOther is Rect && Equals((Rect)pOther); }
		public override int GetHashCode() { return m_XMin.GetHashCode() ^ (m_Width.GetHashCode() << 2) ^ (m_YMin.GetHashCode() >> 2) ^ (m_Height.GetHashCode() >> 1); }

		public override string ToString()
		{
			return "(x:" + Fmt.F(x, "F2") + ", y:" + Fmt.F(y, "F2") + ", width:" + Fmt.F(width, "F2") + ", height:" + Fmt.F(height, "F2") + ")";
		}
	}
}
