using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using SolvoTix;

namespace CraftingDead
{
    public struct SFileInfoComparer : IComparer<CStorage.SFileInfo>
    {
        public int Compare(CStorage.SFileInfo x, CStorage.SFileInfo y)
        {
            if (x.isSave && y.isSave || !x.isSave && !y.isSave)
                return y.lastModified.CompareTo(x.lastModified);

            if (x.isSave)
                return -1;

            return 1;
        }
    }

    public class CUILoadingBlockMenu : CMonoBehaviour
    {
        [Tooltip("Povinne. Prefab tlacitka pro nahrani pozice")]
        [SerializeField]
        public GameObject loadButtonPrefab;
        [Tooltip("Povinne. Kam se budou prefaby tlacitek vkladat")]
        [SerializeField]
        public RectTransform containerTransform;
        [Tooltip("Offset, o ktery se tlacitko posune na +-x ose")]
        [SerializeField]
        public float buttonXPosition;
        [Tooltip("Odkud se zacnou tlacitka vkladat do prostoru")]
        [SerializeField]
        public Vector2 startPosition;
        [Tooltip("Posuvnik")]
        [SerializeField]
        public Scrollbar scrollBarGameObject;
        [Tooltip("TODO: dopsat")]
        [SerializeField]
        private float containerAnchoredDeltaY;
        [Tooltip("Reference na info grafiku, ze hrac nema zadny save nebo mapu")]
        [SerializeField]
        private GameObject emptyInfoBlock;

        private List<GameObject> buttons;
        private CUILoadGameButton lastClickedButton;

        private float containerAnchoredY;
        private readonly int MAX_BUTTON_VISIBLE = 4;
        private readonly int BUTTON_HEIGHT = 100;

        
        #region Unity methods
        /// <summary>
        /// Automaticka metoda Unity, kontroluje referece
        /// </summary>
        void Awake()
        {
            //kontrola referenci
#if CHECK_ASSIGNED
            CAssert.AutoCheck(this, EObjectsToCheck.All, EPublicFieldsSettings.All);
#endif
        }

        void OnEnable()
        {
            List<CStorage.SFileInfo> worldsNames = CSingleton<CCraftingDead>.Instance.storage.GetSavedWorlds();
            int count = worldsNames.Count;

            TestInfoBlock(count);

            worldsNames.Sort(new SFileInfoComparer());

            if (count > 0)
            {
                buttons = new List<GameObject>();

                for (int i = 0; i < count; ++i)
                {
                    CreateButton(worldsNames[i].name, worldsNames[i].isSave, i);
                }
            }

            scrollBarGameObject.interactable = count > MAX_BUTTON_VISIBLE;
        }

        void OnDisable()
        {
            if (buttons != null)
            {
                foreach (GameObject btn in buttons)
                {
                    Destroy(btn);
                }
                buttons = null;
            }
        }
        #endregion

        #region Pomocne metody

        private void CreateButton(string pWorldName, bool pIsSave, int pWorldIndex)
        {
            GameObject buttonOfPrefab = Instantiate(loadButtonPrefab);
            buttonOfPrefab.name = "ButtonLoadWorld_" + pWorldName;
            buttonOfPrefab.transform.SetParent(containerTransform, false);

            float x = startPosition.x + ((pWorldIndex % 2 != 0) ? buttonXPosition : -buttonXPosition);
            float y = startPosition.y - ((pWorldIndex / 2) * BUTTON_HEIGHT);
            buttonOfPrefab.transform.localPosition = new Vector3(x, y);

            buttonOfPrefab.GetComponent<CUILoadGameButton>().Set(pWorldName, this, pWorldIndex, pIsSave);

            if (pWorldIndex % 2 == 0)
            {
                Vector2 containerVec = containerTransform.sizeDelta;
                containerVec.y += 120;
                containerTransform.sizeDelta = containerVec;

                containerAnchoredY = Math.Max(containerVec.y - 2 * 120 - containerAnchoredDeltaY, 0);
            }

            buttons.Add(buttonOfPrefab);
        }

        private void TestInfoBlock(int pWorldsCount)
        {
            if (pWorldsCount > 0)
            {
                emptyInfoBlock.SetActive(false);
            }
            else {
                emptyInfoBlock.SetActive(true);
            }
        }

        private void ReloadButtons(int pStartIndex) {
            int count = buttons.Count;

            Destroy(buttons[pStartIndex]);

            for (int i = pStartIndex + 1; i < count; ++i)
            {
                var movedButton = buttons[i];

                float x = startPosition.x + ((pStartIndex % 2 != 0) ? buttonXPosition : -buttonXPosition);
                float y = startPosition.y - ((pStartIndex / 2) * BUTTON_HEIGHT);
                movedButton.transform.localPosition = new Vector3(x, y);

                if (pStartIndex % 2 == 0)
                {
                    Vector2 containerVec = containerTransform.sizeDelta;
                    containerVec.y += 120;
                    containerTransform.sizeDelta = containerVec;

                    containerAnchoredY = Math.Max(containerVec.y - 2 * 120 - containerAnchoredDeltaY, 0);
                }

                movedButton.GetComponent<CUILoadGameButton>().ButtonIndex--;
                buttons[pStartIndex] = movedButton;

                pStartIndex++;
            }

            buttons.RemoveAt(count - 1);
            scrollBarGameObject.interactable = buttons.Count > MAX_BUTTON_VISIBLE;

            if (!scrollBarGameObject.interactable)
            {
                scrollBarGameObject.value = 0;
            }

            TestInfoBlock(buttons.Count);
        }
        #endregion

        #region On click buttons actions

        public void ScrollBarValueChanged(float pValue)
        {
            Vector3 vec = containerTransform.anchoredPosition;
            vec.y = pValue * containerAnchoredY;
            containerTransform.anchoredPosition = vec;
        }
        #endregion

        public void SetClickedButton(CUILoadGameButton pLoadButton) {
            lastClickedButton = pLoadButton;
        }

        public void CloseMenu() {
            CSingleton<CMainGameController>.Instance.MenuManager.CloseActualMenu();
        }

        public void RemoveSave() {
            lastClickedButton.RemoveSaveMap();
            CloseMenu();
            ReloadButtons(lastClickedButton.ButtonIndex);
        }
    }
}
