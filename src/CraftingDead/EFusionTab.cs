namespace CraftingDead
{
	/// <summary>Tab of the fusion (furnace) menu.</summary>
	public enum EFusionTab
	{
		/// <summary>Products smelted from a resource.</summary>
		Resource,
		/// <summary>Fuels that give the furnace energy.</summary>
		Energy
	}
}
