using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// What a ray or a collision touched: the damageable, the game object that carries it (the
	/// chunk for a block) and its damage handler. <see cref="none"/> stands for "nothing".
	/// </summary>
	public struct DamagedObjectInfo
	{
		/// <summary>
		/// Nothing was touched; false as a bool.
		/// </summary>
		public static readonly DamagedObjectInfo none = new DamagedObjectInfo();

		public IDamageable damageable;

		public GameObject gameObject;

		public CDamageHandlerBase damageHandler;

		/// <summary>
		/// True when something was touched, that is while its game object exists.
		/// </summary>
		public static implicit operator bool(DamagedObjectInfo pInfo)
		{
			return pInfo.gameObject != null;
		}
	}
}
