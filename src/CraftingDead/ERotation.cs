namespace CraftingDead
{
	/// <summary>
	/// Rotation of a block around the X or Z axis. The value is the angle in degrees: it is fed to
	/// Quaternion.Euler as (int)rotation and saved as 16 bits (315 does not fit a byte).
	/// R45 and R315 tilt a torch against a wall.
	/// </summary>
	public enum ERotation
	{
		R0 = 0,
		R45 = 45,
		R90 = 90,
		R180 = 180,
		R270 = 270,
		R315 = 315,
	}
}
