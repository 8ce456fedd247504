using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
    public class CUIDeathMenu : CMonoBehaviour
    {
        /// <summary>
        ///     Tlacitko navrat do hrace
        /// </summary>
        public void ButtonRespawnAction()
        {
            CInGameController gameController = CSingleton<CInGameController>.Instance;
            CSingleton<CCraftingDead>.Instance.ga.SendLogEvent(new EventHitBuilder()
                .SetEventCategory("Game")
                .SetEventAction("Player Respawned")
                .SetEventValue(0));

            gameController.playerManager.Respawn();
            gameController.inGameManager.CloseActualMenu();
        }

        /// <summary>
        ///     Tlacitko nacist hru
        /// </summary>
        public void ButtonLoadGameMenuAction()
        {
            CInGameController gameController = CSingleton<CInGameController>.Instance;
            gameController.inGameManager.ShowMenu("LoadGameDeathMenu", false);
        }

        /// <summary>
        ///     Tlacitko navrat do hlavniho menu
        /// </summary>
        public void ButtonBackToMainMenuAction()
        {
            CInGameController gameController = CSingleton<CInGameController>.Instance;
            gameController.GoToMainMenu();
        }

        void OnEnable()
        {
            
            #if UNITY_ANDROID
                AndroidJavaClass _jo = new AndroidJavaClass("com.crazy.craft.Ads");                
                _jo.CallStatic ("showInterstitial", new object[]{"intersDeath"});

            #endif
        }

    }
}
