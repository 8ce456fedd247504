using SolvoTix;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
    public class CUIRenameMenu : MonoBehaviour
    {
        /// <summary>
        ///     Zadavany text
        /// </summary>
        [Tooltip("Povinne. Zadavany text")]
        [SerializeField]
        private InputField inputField;

        private void OnEnable()
        {
            string worldName = CSingleton<CInGameController>.Instance.world.worldName;
            worldName = SensitiveWord.replaceChStr(worldName);
            inputField.text = worldName;
        }

        public void ButtonRenameGameAction()
        {
            string title = inputField.text;
            if (!SensitiveWord.checkWords(title))
            {
                #if UNITY_ANDROID
                AndroidJavaClass _jo = new AndroidJavaClass("com.crazy.craft.Ads");
                _jo.CallStatic("showToast", "输入内容为6-16位英文或数字");
                #endif
                    return;
            }


            CSingleton<CInGameController>.Instance.world.SetName(inputField.text);
            CSingleton<CCraftingDead>.Instance.storage.SetNewWorldName(inputField.text);
            CloseMenu();



            #if UNITY_ANDROID
            AndroidJavaClass _jo_int = new AndroidJavaClass("com.crazy.craft.Ads");           
            _jo_int.CallStatic ("showInterstitial", "intersRename");
            #endif
        }


        public void ButtonBackToGameAction()
        {
            CloseMenu();
        }

        private void CloseMenu()
        {
            CSingleton<CInGameController>.Instance.inGameManager.CloseActualMenu();
        }
    }

}
