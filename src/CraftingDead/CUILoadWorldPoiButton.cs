/*
 * One entry in the list of saved maps or POIs: SetPoi puts the name on its label, and a click
 * loads that name as a map in map-editor mode or as a POI otherwise, then closes two menus.
 */
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
    public class CUILoadWorldPoiButton : CMonoBehaviour
    {
        /// <summary>
        ///     Nazev pozice nebo POI
        /// </summary>
        [Tooltip("Nazev pozice nebo POI")]
        [SerializeField]
        private Text nameText;

        public void SetPoi(string pPoiName)
        {
            nameText.text = pPoiName;
        }

        /// <summary>
        ///     Tlacitko nacteni hry
        /// </summary>
        public void ButtonClick()
        {
            CInGameController gameController = CSingleton<CInGameController>.Instance;

            // The load menu fills its list using this same CCraftingDead mode check, so a button
            // loads the same kind of save it was listed as.
            if (CSingleton<CCraftingDead>.Instance.gameMode == CCraftingDead.EGameMode.EditorMap)
            {
                gameController.world.poiGenerator.LoadMap(nameText.text);
            }
            else
            {
                gameController.world.poiGenerator.LoadPoi(nameText.text);
            }

            // Hide load menu
            gameController.inGameManager.CloseActualMenu();

            // Hide pause menu
            gameController.inGameManager.CloseActualMenu();
        }
    }
}
