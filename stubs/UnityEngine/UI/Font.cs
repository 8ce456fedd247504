// Stand-in for Unity's Font and TextAnchor (namespace UnityEngine): a named asset and the text
// alignment enum, state only.
namespace UnityEngine
{
	/// <summary>Where text sits inside its rectangle (kept only).</summary>
	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}

	/// <summary>A font asset: only its name is kept.</summary>
	public partial class Font : Object
	{
		/// <summary>A font without a name.</summary>
		public Font()
		{
		}

		/// <summary>A font called pName.</summary>
		public Font(string pName)
		{
			name = pName;
		}
	}
}
