/*
 * Main-menu scene singleton that exposes the menu manager and help controller to other scripts,
 * such as the options menu, which closes menus through MenuManager when not in game. On Start it
 * sends the first-start and MainMenu analytics hits and stops the music.
 */
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
    public class CMainGameController : CSingleton<CMainGameController>  {

        /// <summary>
        ///     Reference na hlavni kameru.
        /// </summary>
        [TooltipAttribute("Reference na hlavni kameru, ktera se bude pohybovat")]
        [SerializeField]
        private CCameraShaker mainCamera;

        /// <summary>
        /// Hlavni manazer menu na hlavni stene.
        /// </summary>
        [TooltipAttribute("Povinne. Reference na hlavni menu manger")]
        public CMenuManager MenuManager;

        /// <summary>
        /// Help controller
        /// </summary>
        [TooltipAttribute("Povinne. Reference na help controller")]
        public CHelperMenuController helpController;

        
        private void Start ()
        {
            CSingleton<CCraftingDead>.Instance.ga.FirstStartGameHit();
            CSingleton<CCraftingDead>.Instance.ga.SendScreenHit("MainMenu");

            CSingleton<CCraftingDead>.Instance.soundManager.StopMusic();
        }
    }
}
