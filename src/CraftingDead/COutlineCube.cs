/*
 * Moves a marker object to a given world position and shows it, or hides it.
 */
namespace CraftingDead {
	using UnityEngine;

	public class COutlineCube : CMonoBehaviour
	{
        public void Show(Vector3 pPosition) {
            transform.position = pPosition;
            gameObject.SetActive(true);
        }

        public void Hide() {
            gameObject.SetActive(false);
        }
	}
}
