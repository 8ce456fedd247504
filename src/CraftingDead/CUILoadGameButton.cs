/*
 * Binds one list button to a saved world. The parent menu fills it through Set, and a click loads
 * that world and then its scene. The remove path marks this button as clicked in the parent before
 * the save is deleted.
 */
using UnityEngine;
using UnityEngine.UI;

using SolvoTix;

namespace CraftingDead
{
    public class CUILoadGameButton : CMonoBehaviour
    {
        [Tooltip("Povinne. Nazev ulozene pozice")]
        [SerializeField]
        Text worldNameText;

        string worldName;

        bool isSave;

        CUILoadingBlockMenu parentUI;

        /// <summary>
        /// Position in the parent menu's list; the parent lowers it when buttons before this one
        /// are removed.
        /// </summary>
        public int ButtonIndex;

        public void Set(string pWorldName, CUILoadingBlockMenu pParentUI, int pIndex, bool pIsSave) {
            // The filtered name is only for display. Names longer than 10 characters show their
            // first 10 plus an ellipsis, while worldName keeps the raw name for loading and
            // deleting.
            string nameSafe = SensitiveWord.replaceChStr(pWorldName);
            if (pWorldName.Length > 10)
            {
                worldNameText.text = nameSafe.Substring(0, 10)+"...";
            }
            else
            {
                worldNameText.text = nameSafe;  
            }
            worldName = pWorldName;
            parentUI = pParentUI;
            ButtonIndex = pIndex;
            isSave = pIsSave;
        }

        public void ButtonClick()
        {
            CSingleton<CCraftingDead>.Instance.ga.SendLogEvent(new EventHitBuilder()
                                                              .SetEventCategory("Game")
                                                              .SetEventAction("Load Game")
                                                              .SetEventLabel(worldName)
                                                              .SetEventValue(0));

            CSingleton<CCraftingDead>.Instance.LoadGame(worldName);
            CSingleton<CCraftingDead>.Instance.LoadGameScene();
        }

        public void ShowDialog() {
            // Recording this button first tells the parent's RemoveSave which save to delete once
            // the dialog confirms.
            parentUI.SetClickedButton(this);
            CSingleton<CMainGameController>.Instance.MenuManager.ShowMenu("RemoveSaveMapMenu", false);
        }

        public void RemoveSaveMap() {
            CStorage.DeleteSave(worldName, isSave);
        }
    }
}
