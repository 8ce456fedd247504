using UnityEngine;
using UnityEngine.UI;

using SolvoTix;

namespace CraftingDead
{
    public class CUICreateNewWorld : CMonoBehaviour
    {
        [SerializeField, Tooltip("Povinne. Reference na radiobutton.")]
        private Toggle toggleCreative;
        [SerializeField, Tooltip("Povinne. Reference na radiobutton.")]
        private Toggle toggleSurvival;
        [SerializeField, Tooltip("Povinne. Reference na worldname text.")]
        private Text worldNameText;
        [SerializeField, Tooltip("Povinne. Reference na worldname placeholder.")]
        private Text worldNamePlaceholder;
        [SerializeField, Tooltip("Loading screen placeholder")]
        private CUILoadingScreen loadingScreen;
        [SerializeField, Tooltip("Reference na objekt ovladajici vyber textur packu")]
        private CTexturePackManager texturePackManager;

        private InputField mInputField;

        public CCraftingDead.EGameMode selectedGameMode { get { return this.toggleSurvival.isOn ? CCraftingDead.EGameMode.SurvivalMode
                                                                                            : CCraftingDead.EGameMode.CreativeMode; } }


        #region Unity methods
        /// <summary>
        /// Automaticka metoda Unity, kontroluje referece
        /// </summary>
        void Awake()
        {
            InputField[] inputFields = GetComponentsInChildren<InputField>();
            if (inputFields.Length != 0)
            {
                mInputField = inputFields[0];
                mInputField.characterLimit = 16;
            }

            //kontrola referenci
#if CHECK_ASSIGNED
            CAssert.AutoCheck(this, EObjectsToCheck.All, EPublicFieldsSettings.All);
#endif

            this.worldNamePlaceholder.text = CSingleton<CTranslation>.Instance.GetText("CreateNewGameMenu.DefaultWorld");
            this.worldNamePlaceholder.text = "";
            this.worldNameText.text = "";
        }
        #endregion

        #region On click buttons actions
        /// <summary>
        /// Akce tlacitka pro vytvoreni herniho sveta z textu v worldNameText
        /// </summary>
        public void ButtonNewGameAction()
        {
            //pokud nebyl nastaven nazev noveho sveta, nastavime defaultni
            //vychozi nazev noveho sveta "new world"

            Debug.Log("CUICreateNewWorld ButtonNewGameAction");

            if(!SensitiveWord.checkWords(mInputField.text)){
                worldNameText.text = "NewWorld";
                mInputField.text = "NewWorld";
                new AndroidJavaClass("com.crazy.craft.Ads").CallStatic("showToast","输入内容为6-16位英文或数字");
                return;
            }
         
            string nameOfWorld = !string.IsNullOrEmpty(this.worldNameText.text) ? this.worldNameText.text : "NewWorld";

            CTexturePack selectedPack = texturePackManager.GetActualTexturePack(0);
            if (selectedPack != null)
                CSingleton<CCraftingDead>.Instance.SetNewGame(this.selectedGameMode, nameOfWorld,selectedPack.namePack);
            else
                CSingleton<CCraftingDead>.Instance.SetNewGame(this.selectedGameMode, nameOfWorld, CTexturePackManager.ETexturePack.Normal);

            this.loadingScreen.Show();
            CSingleton<CCraftingDead>.Instance.LoadGameScene();

            CSingleton<CCraftingDead>.Instance.ga.SendLogEvent
              (
                  new EventHitBuilder()
                  .SetEventCategory("Game")
                  .SetEventAction("Create New Game")
                  .SetEventLabel(this.selectedGameMode.ToString())
              );

            CSingleton<CCraftingDead>.Instance.ga.SendLogEvent
                (
                    new EventHitBuilder()
                    .SetEventCategory("Game")
                    .SetEventAction("Texture pack")
                    .SetEventLabel(selectedPack == null? CTexturePackManager.ETexturePack.Normal.ToString():selectedPack.namePack.ToString())
                );
        }

        /// <summary>
        /// Akce tlacitka pro navrat do predchoziho hl. menu.
        /// </summary>
        public void ButtonBackAction()
        {
            //vratime se do predchoziho menu
            CSingleton<CMainGameController>.Instance.MenuManager.CloseActualMenu();
        }
        #endregion
    }
}
