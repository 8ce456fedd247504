using SolvoTix;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
    /// <summary>
    /// Lists saved maps in map editor mode and saved POIs otherwise. Buttons are built each time
    /// the menu is enabled and destroyed when it is disabled.
    /// </summary>
    public class CUILoadWorldPoiMenu : CMonoBehaviour
    {
        /// <summary>
        ///     Prefab tlacitka pro nahrani pozice/POI
        /// </summary>
        [Tooltip("Povinne. Prefab tlacitka pro nahrani pozice/POI")]
        [SerializeField]
        public GameObject loadButtonPrefab;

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
        private readonly int MAX_BUTTON_VISIBLE = 4;
        /// <summary>
        /// Vyska tlacitka v pixelech.
        /// </summary>
        private readonly int BUTTON_HEIGHT = 90;

        /// <summary>
        ///     Inicializace.
        /// </summary>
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

            // With no saves, buttons stays null and no buttons are created.
            if (length > 0)
            {
                buttons = new GameObject[length];

                for (int i = 0; i < length; i++)
                {
                    CreateButton(pois[i], i);
                }
            }

            // Scrolling is enabled only when there are more than 4 entries.
            this.scrollBarGameObject.interactable = length > MAX_BUTTON_VISIBLE;
        }

        private void OnDisable()
        {
            // Destroying the buttons here lets the next OnEnable rebuild the list from storage
            // without duplicates.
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
            GameObject loadButton = Instantiate(loadButtonPrefab);
            loadButton.name = "ButtonLoadWorldPoi_" + pPoiName;
            loadButton.transform.SetParent(containerTransform, false);

            // Two columns: even indices go left of startPosition and odd indices go right.
            float xLocation = startPosition.x + (pPoiIndex % 2 != 0 ? buttonXPosition : -buttonXPosition);
            // Two buttons per row. For example, index 5 is in row 2, so y = startPosition.y - 180.
            float yLocation = startPosition.y - (pPoiIndex / 2 * BUTTON_HEIGHT);
            loadButton.transform.localPosition = new Vector3(xLocation, yLocation);

            CUILoadWorldPoiButton loadButtonComponent = loadButton.GetComponent<CUILoadWorldPoiButton>();
            loadButtonComponent.SetPoi(pPoiName);
            Vector2 containerSize = containerTransform.sizeDelta;
            // The container height grows with the row of the latest button, so after the loop it
            // matches the last row.
            containerSize.y = (pPoiIndex / 2 * BUTTON_HEIGHT) + ((RectTransform)containerTransform.parent).rect.y - BUTTON_HEIGHT; //y = 0. Odecteni vysky
            containerTransform.sizeDelta = containerSize;

            buttons[pPoiIndex] = loadButton;
        }

        /// <summary>
        /// Posune obsah podle posuvniku.
        /// </summary>
        /// <param name="pValue"></param>
        public void ScrollBarValueChanged(float pValue)
        {
            Vector3 location = containerTransform.anchoredPosition;
            // Scroll value 0 to 1 maps linearly onto the container height.
            location.y = pValue * containerTransform.sizeDelta.y;
            containerTransform.anchoredPosition = location;
        }
    }
}
