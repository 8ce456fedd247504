/*
 * Back button of the in-game load menu, closing the current menu through the in-game manager so
 * the menu beneath it reopens.
 */
using SolvoTix;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CraftingDead
{
    public class CUIPauseLoadGameMenu : CMonoBehaviour
    {
        /// <summary>
        /// Navrat do predchoziho menu.
        /// </summary>
        public void ButtonBack()
        {
            CSingleton<CInGameController>.Instance.inGameManager.CloseActualMenu();
        }
    }
}
