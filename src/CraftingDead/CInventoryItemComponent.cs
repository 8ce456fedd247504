using SolvoTix;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
	/// <summary>
	/// One tile of an inventory grid: the item's icon, frame and count. Tapping it (Select) reports
	/// it to the grid script it currently belongs to.
	/// </summary>
	public class CInventoryItemComponent : CMonoBehaviour
	{
		[Tooltip("Obrazek ramecku polozky")]
		[SerializeField]
		private Image frameImage;

		[Tooltip("Obrazek polozky")]
		[SerializeField]
		private Image itemImage;

		[Tooltip("Pocet kusu polozky")]
		[SerializeField]
		private Text itemAmountText;

		/// <summary>Item shown by the tile.</summary>
		public EBlockType type;
		/// <summary>The item is worn (armour); a worn item is not laid out in the grid.</summary>
		public bool isEquiped;

		/// <summary>The item is in the grid (false while it sits on the bottom bar).</summary>
		public bool isInInventory { get; set; }
		/// <summary>Grid script the tile reports its selection to.</summary>
		public CInventoryMenuScript inventoryMenuScript { get; set; }

		/// <summary>Counts are shown only in survival; the other modes have endless items.</summary>
		private static bool showsAmount
		{
			get { return CSingleton<CInGameController>.Instance.gameMode == CCraftingDead.EGameMode.SurvivalMode; }
		}

		private void Awake()
		{
			CAssert.AutoCheck(this);
		}

		/// <summary>Fills the tile; a negative amount shows no count.</summary>
		public void Init(CInventoryMenuScript pMenuScript, EBlockType pType, int pAmount, bool pEquiped)
		{
			inventoryMenuScript = pMenuScript;
			type = pType;
			isEquiped = pEquiped;
			isInInventory = true;
			itemImage.sprite = CConfigBlocks.GetBlockSprite(pType);
			itemAmountText.text = pAmount >= 0 && showsAmount ? pAmount.ToString() : string.Empty;
		}

		/// <summary>Button handler: the tile was tapped.</summary>
		public void Select()
		{
			inventoryMenuScript.SelectedItem(this);
		}

		/// <summary>Zero or negative amounts keep the old text (the tile is about to go).</summary>
		public void ChangeAmountText(int pAmount)
		{
			if (pAmount > 0 && showsAmount)
			{
				itemAmountText.text = pAmount.ToString();
			}
		}

		public void SetFrameImage(Sprite pImage)
		{
			frameImage.sprite = pImage;
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// A worn item leaves the grid at once; a taken-off one comes back at the next layout.
		/// </summary>
		public void Equip(bool pEquip)
		{
			isEquiped = pEquip;
			if (pEquip)
			{
				Hide();
			}
			inventoryMenuScript.SetReloadGUI();
		}
	}
}
