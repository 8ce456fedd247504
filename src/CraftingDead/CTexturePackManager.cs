using UnityEngine;
#if UNITY_EDITOR
using UnityEngine.Sprites;
#endif
using SolvoTix;

namespace CraftingDead
{
    /// <summary>
    /// PAk textur.
    /// </summary>
    public class CTexturePackManager : CMonoBehaviour
    {
        [SerializeField]
        private CTexturePack[] texturePacks;

        //aktualni vybrany pack
        private int actualPack = (int) ETexturePack.Normal;

        /// <summary>
        /// Packy textur
        /// </summary>
        [System.FlagsAttribute]
        public enum ETexturePack : byte
        {
            Normal = 0,
            Realistic = 1,
            Savanna = 2,
            None = 255
        }

        #region Unity methods
        void Awake()
        {
            if (texturePacks.Length < 1)
            {
                CDebug.LogError("Nejsou nasatevne zadne texture packy pro vyber !!");
            }
        }
        #endregion


        /// <summary>
        /// Vraci texture pack posunuty o pPos od aktualniho.
        /// </summary>
        public CTexturePack GetActualTexturePack(int pPos=0)
        {
            int finalPos = actualPack + pPos;
            if (finalPos > texturePacks.Length - 1 ) {
                finalPos = 0;
            }
            if (finalPos < 0 ) {
                finalPos = texturePacks.Length - 1;
            }

            if (finalPos > texturePacks.Length-1) {
                Debug.LogWarning("Spatne nasatvene textury.");
                return null;
            }

            return texturePacks[finalPos];
        }

        public void ActualPackPrev()
        {
            actualPack--;

            if (actualPack < 0)
            {
                actualPack = texturePacks.Length - 1;
            }
        }

        public void ActualPackNext()
        {
            actualPack++;

            if (actualPack > texturePacks.Length - 1)
            {
                actualPack = 0;
            }
        }

        public int GetTextureCount() {
            return texturePacks.Length;
        }
    }
}
