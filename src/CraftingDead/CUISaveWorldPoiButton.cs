using SolvoTix;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
    public class CUISaveWorldPoiButton : CMonoBehaviour
    {
        /// <summary>
        ///     Nazev pozice/POI
        /// </summary>
        [Tooltip("Povinne. Nazev pozice/POI")]
        [SerializeField]
        private Text poiNameText;
        /// <summary>
        ///     Reference na worldname text.
        /// </summary>
        [Tooltip("Povinne. Reference na worldname text.")]
        [SerializeField]
        private InputField poiInputText;

        /// <summary>
        /// The input field comes from the menu, so every button writes into the same shared name
        /// field.
        /// </summary>
        public void SetPoi(string pPoiName, InputField pPoiNameInputField)
        {
            poiInputText = pPoiNameInputField;
            poiNameText.text = pPoiName;
        }

        /// <summary>
        /// Tlacidlo potvrdenia ulozenia hry.
        /// </summary>
        public void ButtonClick()
        {
            //Ak nie je test worldname prazdny, je zadany nazov
            if (poiInputText != null)
            {
                // Ak je nazov worldname prazdny a nazev tlacitka je novy svet, skonci
                if (poiInputText.text == string.Empty && poiNameText.text == "Create new")
                {
                    // The "Create new" button needs a typed name; with an empty field it does
                    // nothing.
                    return;
                }

                // Ak nazev buttonu neni novy svet, nastavi text worldname na nazev tlacitka
                if (poiNameText.text != "Create new")
                {
                    // An existing save's button copies its name into the input field, so
                    // confirming overwrites that save.
                    poiInputText.text = poiNameText.text;
                }
            }

            // Zobrazi menu s potvrdzovacim panelem.
            CSingleton<CInGameController>.Instance.inGameManager.ShowMenu("ConfirmationDialogMenu", false);
        }

        public void ButtonDeniedClick()
        {
            CSingleton<CInGameController>.Instance.inGameManager.CloseActualMenu();
        }

        /// <summary>
        /// Uloží POI/Svet a potom zavola menu inicializator pre
        /// odblokovanie ostatnych managerov.
        /// Toto menu inicializuje.
        /// </summary>
        public void ButtonConfirmationClick(string pFileName)
        {
            //Ziskanie nazvu worldname
            string worldName = poiInputText.text;

            // Reads the name from the shared input field, so the text shown at confirmation is the
            // name that gets saved.
            CInGameController gameController = CSingleton<CInGameController>.Instance;
            CStorage storage = CSingleton<CCraftingDead>.Instance.storage;
            // In POI editor mode only the POI is saved; otherwise the whole world is written as an
            // editor map.
            if (CSingleton<CInGameController>.Instance.gameMode == CCraftingDead.EGameMode.EditorPoi)
            {
                CSerializedPoi poi = CreatePOI();
                storage.SavePoi(poi, worldName);
            }
            else
            {
                // Any existing map with this name is deleted first, so the new save replaces it
                // instead of merging with it.
                if (CStorage.WorldExistOnDisk(worldName, false))
                {
                    CStorage.DeleteSave(worldName, false);
                }

                // Order matters: the folder and the storage world name must be set before the
                // world, player and chunks are written into it. Everything goes to the map folder,
                // where the save and load lists look for maps.
                storage.CreateWorldFolder(worldName, false);
                storage.SetWorldName(worldName, false);
                gameController.world.SetName(worldName, CCraftingDead.EGameMode.EditorMap, CSingleton<CCraftingDead>.Instance.selectedTexturePack);

                //Ulozit svet
                // The chunks go first: saving them records their columns in the world, which is
                // written next.
                gameController.world.SaveAllChunks();

                storage.SaveWorld(gameController.world, false);
                storage.SavePlayer(worldName, false);

                //Ulozit nove jmeno sveta do nastaveni
                storage.OnWorldGenerated(worldName, false);
            }

            // Skryje menu ukladani sveta a poi
            gameController.inGameManager.CloseActualMenu();

            // Skryje pausa menu
            gameController.inGameManager.CloseActualMenu();

            // Skryje editor menu
            gameController.inGameManager.CloseActualMenu();
        }

        /// <summary>
        ///     Vytvori novou POI (bude se printit)
        /// </summary>
        /// <returns></returns>
        private CSerializedPoi CreatePOI()
        {
            // Both lists are filled in the same loop, so index i in each refers to the same chunk.
            List<Dictionary<CPosition3, CBlock>> savedChunkBlocks = new List<Dictionary<CPosition3, CBlock>>();
            List<CPosition3> savedChunkPositions = new List<CPosition3>();

            // Only chunks currently loaded in the world are captured.
            foreach (System.Collections.Generic.KeyValuePair<CPosition3, CChunk> chunk in CSingleton<CInGameController>.Instance.world.currentChunks)
            {
                savedChunkBlocks.Add(chunk.Value.currentBlocks);
                savedChunkPositions.Add(chunk.Value.position);
            }

            return new CSerializedPoi(savedChunkBlocks, savedChunkPositions);
        }

        private void OnEnable()
        {
        }
    }
}
