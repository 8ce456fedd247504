using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// MonoBehaviour with cached references to its own Transform, GameObject and Canvas. They are
	/// fetched on first use, because subclasses declare their own private Awake.
	/// </summary>
	public abstract class CExtendedMonoBehaviour : MonoBehaviour
	{
		private Transform cachedTransform;
		private GameObject cachedGameObject;
		private Canvas cachedCanvas;

		/// <summary>
		/// This object's Transform.
		/// </summary>
		public Transform trans
		{
			get
			{
				if(ReferenceEquals(cachedTransform, null))
				{
					cachedTransform = transform;
				}
				return cachedTransform;
			}
		}

		/// <summary>
		/// This object's GameObject.
		/// </summary>
		public GameObject gObject
		{
			get
			{
				if(ReferenceEquals(cachedGameObject, null))
				{
					cachedGameObject = gameObject;
				}
				return cachedGameObject;
			}
		}

		/// <summary>
		/// The Canvas on this object (null when it has none; looked up again until found).
		/// </summary>
		public Canvas canvas
		{
			get
			{
				if(cachedCanvas == null)
				{
					cachedCanvas = GetComponent<Canvas>();
				}
				return cachedCanvas;
			}
		}
	}
}
