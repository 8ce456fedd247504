/*
 * Handles main-menu buttons, each of which either opens a submenu through the menu manager or
 * opens an external page.
 */
using UnityEngine;
using SolvoTix;

namespace CraftingDead
{
    public class CUIMainMenu : CMonoBehaviour
    {
        #region On click buttons actions
        /// <summary>
        /// Akce tlacitka pro vytvoreni noveho sveta
        /// </summary>
        public void ButtonCreateNewWorldAction()
        {
            //zobrazime okno pro nastaveni noveho sveta
            CSingleton<CMainGameController>.Instance.MenuManager.ShowMenu("CreateNewWorld");
        }

        /// <summary>
        /// Opens the submenu registered as OptionsMenu.
        /// </summary>
        public void ButtonOptionsAction()
        {
            CSingleton<CMainGameController>.Instance.MenuManager.ShowMenu("OptionsMenu");
        }

        /// <summary>
        /// Uses the promo manager's more-games address when app info is available, otherwise a
        /// fixed fallback address.
        /// </summary>
        public void ButtonMoreGamesAction()
        {
            var appInfo = CSingleton<CPromoManager>.Instance.PromoAppInfo;
            if (appInfo != null)
            {
                Application.OpenURL(appInfo.MoreGamesUrl);
            }
            else
            {
                Application.OpenURL("https://moregames.example/cf-moregames");
            }
        }

        /// <summary>
        /// Opens the store page address built by CSolvoTix.
        /// </summary>
        public void ButtonRate() {
            Application.OpenURL(CSolvoTix.GetGooglePlayURL());
        }
        #endregion
    }
}
