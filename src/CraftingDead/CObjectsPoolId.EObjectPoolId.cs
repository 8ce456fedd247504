namespace CraftingDead
{
	/// <summary>
	/// Pool ids of the world's pooled objects.
	/// </summary>
	public partial class CObjectsPoolId
	{
		/// <summary>
		/// A pooled object's id is the byte value of the block type set on its CObjectsPoolId
		/// (poolId), so each id here is the type the object belongs to; none may be 0, which the
		/// pool controller rejects.
		/// </summary>
		public enum EObjectPoolId
		{
			/// <summary>The light of a torch: its prefab's poolId is EBlockType.Torch.</summary>
			Light = (int)EBlockType.Torch,
		}
	}
}
