namespace CraftingDead {
	using UnityEngine;
	using UnityEngine.UI;
	using SolvoTix;

    //Komponenta uzivatelskeho rozhrani reprezentujici pridani polozky do inventare
    public class CUIItemPickedComponent : CMonoBehaviour {
        
		//Obrazek ramecku pridane polozky
		[Tooltip("Obrazek ramecku pridane polozky")]
		[SerializeField]
		private Image image;

		//Obrazek pridane polozky
		[Tooltip("Obrazek pridane polozky")]
		[SerializeField]
		private Image itemImage;

		//Pocet pridanych kusu polozky
		[Tooltip("Pocet pridanych kusu polozky") ]
		[SerializeField]
		private Text itemText;
		
		//Rychlost zobrazeni/skryti polozky
		[Tooltip("Rychlost zobrazeni/skryti polozky")]
		[SerializeField]
		private float fadeSpeed;

		//Pozice UI polozky
		[Tooltip("Pozice UI polozky")]
		[SerializeField]
		private float defaultYPosition;

		//Kam se bude UI polozky pohybovat na Y ose
		[Tooltip("Kam se bude UI polozky pohybovat na Y ose")]
		[SerializeField]
		private float moveYPosition;

		private void Awake() {
			CAssert.AutoCheck(this);
		}

		private void Update() {
			Color color = image.color;
			// Alpha drops by fadeSpeed per second; with fadeSpeed 0.5 a notice fully fades in two
			// seconds.
			color.a -= fadeSpeed * Time.deltaTime;

			// Once alpha reaches zero the object deactivates, which also stops this Update until
			// PickedItem reactivates it.
			if (color.a > 0f) {
				image.color = color;
				itemImage.color = color;
				itemText.color = color;
			} else {
				gameObject.SetActive(false);
			}
		}

		//Aktivuje viditelnost pridani predmetu
		public void PickedItem(EBlockType pType, int pAmount = 1) {
			itemImage.sprite = CConfigBlocks.GetBlockSprite(pType);
			itemText.text = "+" + pAmount;

			// Resetting to opaque white restarts the fade from alpha 1.
			image.color = Color.white;
			itemImage.color = Color.white;
			itemText.color = Color.white;

			transform.localPosition = new Vector3(transform.localPosition.x, defaultYPosition);
			gameObject.SetActive(true);
		}

		//Pohyb UI polozky
		public void Move() {
			// Inactive notices stay where they are; PickedItem resets their height when they are
			// reused.
			if (gameObject.activeSelf) {
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + moveYPosition);
			}
		}
	}
}
