namespace CraftingDead
{
	/// <summary>
	/// Material of a weapon. The number indexes the per-material inspector arrays (the UV offsets
	/// of CWeapon2), so the values run from 0 in this order; Wooden to Diamond also match the model
	/// indices of CWeaponController.
	/// </summary>
	public enum EWeaponMaterial
	{
		Wooden = 0,
		Stone = 1,
		Iron = 2,
		Diamond = 3,
		Gold = 4,
	}
}
