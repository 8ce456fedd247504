using SolvoTix;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
    public class CUIOptionsMenu : CMonoBehaviour
    {

        /// <summary>
        ///     Posuvnik nastaveni vzdalenosti rozsahu viditelnosti.
        /// </summary>
        [SerializeField]
        [Tooltip("Posuvnik vzdalenosti vykreslovani")]
        private Slider renderDistanceSlider;
        /// <summary>
        ///     Posuvnik nastaveni senzitivity.
        /// </summary>
        [SerializeField]
        [Tooltip("Posuvnik citlivosti otaceni")]
        private Slider sensitivitySlider;
        /// <summary>
        ///     Posuvnik nastaveni zvuku.
        /// </summary>
        [SerializeField]
        [Tooltip("Posuvnik hlasitosti zvuku")]
        private Slider soundVolumeSlider;
        /// <summary>
        ///     Checkbox nastaveni krve.
        /// </summary>
        [SerializeField]
        [Tooltip("Checkbox povoleni efektu krve")]
        private Toggle bloodEnabled;
        /// <summary>
        ///     Je menu vyvolano ze hry?
        /// </summary>
        [SerializeField]
        [Tooltip("Bylo menu vyvolano ze hry?")]
        private bool inGame;
        /// <summary>
        /// Reference na manazera zvuku.
        /// </summary>
        private CSoundManager soundManager
        {
            get
            {
                return CSingleton<CCraftingDead>.Instance.soundManager;
            }
        }

        /// <summary>
        /// Reference na hlavniho manazera menu.
        /// </summary>
        private CMenuManager menuManager
        {
            get
            {
                if (inGame)
                {
                    return CSingleton<CInGameController>.Instance.inGameManager;
                }

                return CSingleton<CMainGameController>.Instance.MenuManager;
            }
        }

        /// <summary>
        ///     Inicializace.
        /// </summary>
        private void Awake()
        {
            CAssert.AutoCheck(this);
        }

        /// <summary>
        ///     Aktualizuje posuvniky na aktualni nastaveni.
        /// </summary>
        private void OnEnable()
        {
            CCraftingDead craftingDead = CSingleton<CCraftingDead>.Instance;
            renderDistanceSlider.value = craftingDead.settings.RenderDistance / 10;
            sensitivitySlider.value = craftingDead.settings.TouchSensitivity;
            soundVolumeSlider.value = craftingDead.settings.MasterVolume;
            bloodEnabled.isOn = craftingDead.settings.BloodEnabled;

            #if UNITY_ANDROID
            AndroidJavaClass _jo = new AndroidJavaClass("com.crazy.craft.Ads");
            _jo.CallStatic("showInterstitial", "intersOption");
            _jo.Dispose();
            #endif
        }

        /// <summary>
        ///     Navrat zpet do predchoziho menu.
        /// </summary>
        public void ButtonBack()
        {
            menuManager.CloseActualMenu();
        }

        /// <summary>
        ///     Ulozi nastaveni vzdalenosti viditelnosti.
        /// </summary>
        public void SliderRenderDistanceMove(float value)
        {
            CSingleton<CCraftingDead>.Instance.settings.RenderDistance = value * 10;

            if (inGame)
            {
                CSingleton<CInGameController>.Instance.ApplyRenderDistance();
            }
        }

        /// <summary>
        ///     Ulozi nastavi senzitivity.
        /// </summary>
        public void SliderSensitivityMove(float value)
        {
            CSingleton<CCraftingDead>.Instance.settings.TouchSensitivity = value;

            if (inGame)
            {
                CSingleton<CInGameController>.Instance.ApplySensitivity();
            }
        }

        /// <summary>
        /// Ulozi nastaveni hlasitosti zvuku.
        /// </summary>
        /// <param name="value"></param>
        public void SliderSoundVolumeMove(float value)
        {
            CSingleton<CCraftingDead>.Instance.settings.MasterVolume = value;
            soundManager.MasterVolume = value;
        }

        /// <summary>
        /// Ulozi checkbox krve.
        /// </summary>
        public void ToggleBloodEnabled()
        {
            CSingleton<CCraftingDead>.Instance.settings.BloodEnabled = bloodEnabled.isOn;
        }
    }
}
