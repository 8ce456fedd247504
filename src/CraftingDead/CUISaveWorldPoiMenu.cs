using SolvoTix;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
    /// <summary>
    /// Save list. Existing saves get buttons starting at index 1 of the buttons array.
    /// </summary>
    public class CUISaveWorldPoiMenu : CMonoBehaviour
    {
        /// <summary>
        ///     Prefab tlacitka pro ukladani sveta/POI
        /// </summary>
        [Tooltip("Povinne. Prefab tlacitka pro ukladani sveta/POI")]
        [SerializeField]
        public GameObject saveButtonPrefab;
        /// <summary>
        ///     Vstup nazvu pozice/POI
        /// </summary>
        [Tooltip("Povinne. Vstup nazvu pozice/POI")]
        [SerializeField]
        public InputField poiNameInputField;

        /// <summary>
        ///     Kam se budou prefaby tlacitek vkladat
        /// </summary>
        [Tooltip("Povinne. Kam se budou prefaby tlacitek vkladat")]
        [SerializeField]
        public RectTransform containerTransform;
        /// <summary>
        ///     Offset, o ktery se tlacitko posune na +-x ose
        /// </summary>
        [Tooltip("Offset, o ktery se tlacitko posune na +-x ose")]
        [SerializeField]
        public float buttonXPosition;
        /// <summary>
        ///     Odkud se zacnou tlacitka vkladat do prostoru
        /// </summary>
        [Tooltip("Odkud se zacnou tlacitka vkladat do prostoru")]
        [SerializeField]
        public Vector2 startPosition;
        /// <summary>
        ///     Posuvnik
        /// </summary>
        [Tooltip("Posuvnik")]
        [SerializeField]
        public Scrollbar scrollBarGameObject;

        /// <summary>
        /// Vygenerovane tlacitka.
        /// </summary>
        private GameObject[] buttons;

        /// <summary>
        /// Maximalni pocet Buttonu, ktere muzou byt zobrazene.
        /// </summary>
        private readonly int MAX_BUTTON_VISIBLE = 3;
        /// <summary>
        /// Vyska tlacitka v pixelech.
        /// </summary>
        private readonly int BUTTON_HEIGHT = 120;

        private void Awake()
        {
            CAssert.AutoCheck(this);
        }
        
        private void OnEnable()
        {
            List<string> pois;

            if (CSingleton<CCraftingDead>.Instance.gameMode == CCraftingDead.EGameMode.EditorMap)
            {
                pois = CSingleton<CCraftingDead>.Instance.storage.GetSavedMaps();
            }
            else
            {
                pois = CSingleton<CCraftingDead>.Instance.storage.GetSavedPOI();
            }

            int length = pois.Count;

            if (length > 0)
            {
                // Slot 0 is not filled here, so saved entries occupy indices 1 to length.
                buttons = new GameObject[length + 1];

                for (int i = 1; i < length + 1; i++)
                {
                    CreateButton(pois[i - 1], i);
                }
            }

            // Scrolling is enabled only when there are more than 3 saves.
            this.scrollBarGameObject.interactable = length > MAX_BUTTON_VISIBLE;
        }

        private void OnDisable()
        {
            if (buttons != null)
            {
                foreach (GameObject button in buttons)
                {
                    Destroy(button);
                }

                buttons = null;
            }
        }

        /// <summary>
        ///     Vytvori tlacitka na urcenou pozici a zda je CSerializedPoi je platna
        /// </summary>
        /// <param name="pPoiName">Nazev tlacitka</param>
        /// <param name="pPoiIndex">Index v poli tlacitek.</param>
        private void CreateButton(string pPoiName, int pPoiIndex)
        {
            GameObject saveButton = Instantiate(saveButtonPrefab);
            saveButton.name = "ButtonSavePOI_" + pPoiName;
            saveButton.transform.SetParent(containerTransform, false);

            float xLocation = startPosition.x + (pPoiIndex % 2 != 0 ? buttonXPosition : -buttonXPosition);
            // Index 1 is in row 0 on the right, and index 2 starts row 1 on the left, 120 lower.
            float yLocation = startPosition.y - (pPoiIndex / 2 * BUTTON_HEIGHT);
            saveButton.transform.localPosition = new Vector3(xLocation, yLocation);

            CUISaveWorldPoiButton saveButtonComponent = saveButton.GetComponent<CUISaveWorldPoiButton>();
            saveButtonComponent.SetPoi(pPoiName, poiNameInputField);
            Vector2 containerSize = containerTransform.sizeDelta;
            // Integer division: (index + 1) / 2 rows. For example, index 3 gives 2 rows, which is
            // 240.
            containerSize.y = ((pPoiIndex + 1) / 2 * BUTTON_HEIGHT) + ((RectTransform)containerTransform.parent).rect.y - BUTTON_HEIGHT; //y = 0. Odecteni vysky
            containerTransform.sizeDelta = containerSize;

            buttons[pPoiIndex] = saveButton;
        }

        /// <summary>
        /// Posune obsah podle posuvniku.
        /// </summary>
        /// <param name="pValue"></param>
        public void ScrollBarValueChanged(float pValue)
        {
            Vector3 location = containerTransform.anchoredPosition;
            location.y = pValue * containerTransform.sizeDelta.y;
            containerTransform.anchoredPosition = location;
        }
    }
}
