namespace CraftingDead {
	using UnityEngine;
	using SolvoTix;
    
    /**
	* Pain HUD oriented by the player camera.
	* Uses CPainHudBase as a background
	*/
	public class CPainHUD : CPainHudBase 
    {
		/**
		* Camera transform reference
		*/
		[Tooltip("Reference na kameru hrace")]
		[SerializeField]
		private Transform cameraTransform; 

		private void Awake() {
			// The base Awake is called explicitly because this method hides it instead of
			// overriding it.
			base.Awake();
			CAssert.AutoCheck(this);
		}

		/// <summary>
		/// The base class reads the camera through this override to orient the pain indicator.
		/// </summary>
		protected override Transform GetCameraTransform() {
			return this.cameraTransform;
		}
	}
}
