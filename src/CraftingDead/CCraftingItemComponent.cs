/*
 * Fills in one crafting recipe tile in the cross menu and handles its selection and visibility.
 * Init must run first: it caches the crafting manager and the tile's own Image, which Select and
 * SetActive use later. Init reads the recipe's category, product time and crafting source from the
 * config classes and sets the icons and texts from them. Select hands the tile to the manager.
 * SetActive shows or hides the tile and fades part of it.
 */
using SolvoTix;
using Common;
using UnityEngine;
using UnityEngine.UI;




namespace CraftingDead
{
    public class CCraftingItemComponent : CMonoBehaviour
    {
        /// <summary>
        /// The recipe this tile stands for; the manager gets it through the tile passed to
        /// OnSelectItem.
        /// </summary>
        public ECraftingCombo CraftCombo { get; private set; }

        [Tooltip("Obrazek polozky")]
        [SerializeField]
        Image itemImage;

        [Tooltip("Nazev polozky")]
        [SerializeField]
        CTextTranslation itemName;

        [Tooltip("Ikona vlastnosti polozky")]
        [SerializeField]
        Image abilityIcon;
        
        [Tooltip("Ikona pozadovaneho zdroje crafteni")]
        [SerializeField]
        Image sourceIcon;

        [Tooltip("Hodnota vlastnosti polozky")]
        [SerializeField]
        Text abilityNum;

        [Tooltip("Jak dlouho se bude craftit")]
        [SerializeField]
        Text productTime;

        [Tooltip("Transform komponenty s casem")]
        [SerializeField]
        Transform timeTransform;

        /// <summary>
        /// Indexed by crafting tab in Init: 0 block, 1 food, 2 armor, 3 weapon, so the array needs
        /// at least four sprites.
        /// </summary>
        [Tooltip("Seznam pouzitelnych ikon vlastnosti polozky")]
        [SerializeField]
        Sprite[] abilityIcons;

        /// <summary>
        /// Indexed by crafting source in Init: 0 crafting table, 1 furnace.
        /// </summary>
        [Tooltip("Seznam pouzitelnych ikon zdroje crafteni")]
        [SerializeField]
        Sprite[] sourceIcons;

        CCraftingManager craftingManager;
        Image image;
        /// <summary>
        /// Shared by all tiles; added to the time display's local position when the recipe needs no
        /// crafting source and its icon is hidden.
        /// </summary>
        static Vector3 noSourceTimeOffset = new Vector3(0, 20f, 0);


        public bool IsFavorite { get; set; }

        public EBlockType Type { get; private set; }

        public float ProductTime { get; private set; }

        public bool IsActive { get; private set; }

        public void Awake()
        {
            CAssert.AutoCheck(this, EObjectsToCheck.All, EPublicFieldsSettings.All);
        }

        public void Init(ECraftingCombo pCraftCombo, EBlockType pType)
        {
            craftingManager = CSingleton<CInGameController>.Instance.crossMenu.GetCraftManager();
            image = GetComponent<Image>();

            CraftCombo = pCraftCombo;
            itemImage.sprite = CConfigBlocks.GetBlockSprite(pType);
            itemName.key = "CrossMenu.CraftItem." + pType.ToString();

            // The tab picks the ability sprite and the number shown beside it. Block and armor
            // show max health, food shows the food data, and weapon shows damage. Any other tab
            // leaves both as set in the prefab.
            ECraftingTab compareTab = CConfigCrafting.GetComboCategoryTab(pCraftCombo);
            switch (compareTab)
            {
                case ECraftingTab.Block:
                    abilityIcon.sprite = abilityIcons[0];
                    abilityNum.text = CConfigBlocks.GetBlockData(pType).maxHealth.ToString();
                    break;
                case ECraftingTab.Food:
                    abilityIcon.sprite = abilityIcons[1];
                    abilityNum.text = CConfigBlocks.GetFoodData(pType).ToString();
                    break;
                case ECraftingTab.Armor:
                    abilityIcon.sprite = abilityIcons[2];
                    abilityNum.text = CConfigBlocks.GetBlockData(pType).maxHealth.ToString();
                    break;
                case ECraftingTab.Weapon:
                    abilityIcon.sprite = abilityIcons[3];
                    abilityNum.text = CConfigWeapons.GetWeaponInfo(pType).damage.ToString();
                    break;
            }

            SProduct productInfo;
            // The bool result is not checked, so a combo that is missing from the dictionary still
            // reaches the time formatting.
            CConfigCrafting.craftingCombosProducts.TryGetValue(pCraftCombo, out productInfo);
            ProductTime = productInfo.produceTime;
            
            // The fractional part times 100, truncated, goes after the colon. For example, 2.5
            // gives 2 and 50, shown as "02:50".
            int decimalPlaces = (int)((productInfo.produceTime - (int)productInfo.produceTime) * 100);
            productTime.text = ((int)productInfo.produceTime).ToString("00") + ":" + decimalPlaces.ToString("00");

            ECraftingSource source = CConfigCrafting.GetComboSource(pCraftCombo);
            switch (source)
            {
                case ECraftingSource.CraftingTable:
                    sourceIcon.sprite = sourceIcons[0];
                    sourceIcon.enabled = true;
                    break;
                case ECraftingSource.Furnace:
                    sourceIcon.sprite = sourceIcons[1];
                    sourceIcon.enabled = true;
                    break;
                // With no source icon, the time display moves up by the offset from wherever it is
                // now.
                default:
                    sourceIcon.enabled = false;
                    timeTransform.localPosition += noSourceTimeOffset;
                    break;
            }

            Type = pType;
            IsFavorite = CConfigCrafting.GetComboFavoriteInfo(pCraftCombo);
        }

        public void Select()
        {
            // Relies on craftingManager, which is set in Init.
            craftingManager.OnSelectItem(this);
        }

        public void SetActive(bool isActivePrefab, bool pActive = false, float pIntensity = 1)
        {
            // A hidden tile returns at once and keeps its previous IsActive value.
            gameObject.SetActive(isActivePrefab);

            if (!isActivePrefab)
            {
                return;
            }

            IsActive = pActive;

            // An out-of-range intensity is logged after IsActive has already been updated, and the
            // alpha values stay as they were.
            if (pIntensity < 0 || pIntensity > 1)
            {
                UnityEngine.Debug.Log("Hodnota pruhlednosti musi byt v rozmezi 0 a 1");
                return;
            }

            // Only the background, item image and ability icon fade. The source icon and the texts
            // keep their alpha.
            Color tempColor = image.color;
            tempColor.a = pIntensity;
            image.color = tempColor;

            tempColor = itemImage.color;
            tempColor.a = pIntensity;
            itemImage.color = tempColor;

            tempColor = abilityIcon.color;
            tempColor.a = pIntensity;
            abilityIcon.color = tempColor;
        }
    }
}
