using UnityEngine;
#if UNITY_EDITOR
using UnityEngine.Sprites;
#endif
using SolvoTix;

namespace CraftingDead
{
    [System.Serializable]
    public class CTexturePack
    {
        public CTexturePackManager.ETexturePack namePack;
        public Sprite ilustration;
    }
}
