namespace CraftingDead
{
	/// <summary>
	/// Facing of a block and id of a texture face. Stored as one byte in binary chunk and POI saves,
	/// so the numbers must not change. Front is 0, the default facing. As a yaw, Front is 0 degrees,
	/// Right 90, Back 180 and Left 270 (CUtility.ConvertDirectionIntoFloat); Up and Down are used as
	/// texture faces and for blocks turned on their side.
	/// </summary>
	public enum EDirection : byte
	{
		Front = 0,
		Back = 1,
		Left = 2,
		Right = 3,
		Up = 4,
		Down = 5,
	}

	/// <summary>
	/// Extension form of the direction rotation in CUtility.
	/// </summary>
	public static class ExtensionForEDirection
	{
		/// <summary>
		/// Turns a horizontal direction by R90, R180 or R270 (one R90 step maps Front to Left to
		/// Back to Right); other angles and Up/Down come back unchanged.
		/// </summary>
		public static EDirection RotateEDirection(this EDirection pDirection, ERotation pAngle)
		{
			return CUtility.RotateEDirection(pDirection, pAngle);
		}
	}
}
