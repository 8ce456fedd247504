using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// Cached Vector2 constants (copies, so a local taken from them may be changed freely).
	/// </summary>
	public static class CVector2
	{
		/// <summary>(0, 0).</summary>
		public static readonly Vector2 zero = new Vector2(0f, 0f);

		/// <summary>(0.5, 0.5), e.g. a centred sprite pivot.</summary>
		public static readonly Vector2 half = new Vector2(0.5f, 0.5f);
	}
}
