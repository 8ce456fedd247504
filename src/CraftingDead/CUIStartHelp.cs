/*
 * Closes the first-start help and records through CCraftingDead that it was shown, which the
 * in-game manager checks before opening it again; pressing Escape does the same as the OK button.
 */
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
    public class CUIStartHelp : MonoBehaviour
    {
        /// <summary>
        ///     Nastaveni ze byl nastartovan uz jednou.
        /// </summary>
        public void ButtonOK()
        {
            CSingleton<CCraftingDead>.Instance.SetFirstStartHelpShown();
            CSingleton<CInGameController>.Instance.inGameManager.CloseActualMenu();
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ButtonOK();
            }
        }
    }
}
