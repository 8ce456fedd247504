using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// Model of a door: an open door is drawn swung by 90 degrees around its hinge.
	/// </summary>
	public class CGameObjectDoor : CGameObjectComponent
	{
		/// <summary>
		/// The hinge, in the model's own coordinates.
		/// </summary>
		public Vector3 pivot;
	}
}
