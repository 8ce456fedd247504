using UnityEngine;
using UnityEngine.UI;
using SolvoTix;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace CraftingDead
{
    public class CUITexturePack : CMonoBehaviour
    {
        [SerializeField, Tooltip("Povinne. Ref na GO sipka vpravo")]
        GameObject arrowRight;
        [SerializeField, Tooltip("Povinne. Ref na GO sipka vlevo")]
        GameObject arrowLeft;
        [SerializeField, Tooltip("Povinne. Ref na obrazek ilustrace texture packu.")]
        Image imageIlustration;
        [SerializeField, Tooltip("Povinne. Ref na obrazek next ilustrace texture packu.")]
        Image imageIlustrationNext;
        [SerializeField, Tooltip("Povinne. Ref na obrazek prev ilustrace texture packu.")]
        Image imageIlustrationPrev;
        [SerializeField, Tooltip("Povinne. Ref na text ilustrace texture packu.")]
        Text textIlustration;
        [SerializeField, Tooltip("Povinne. ref na container")]
        GameObject containerIlustration;
        [SerializeField, Tooltip("Reference na material, ktery je pouzit u 3D modelu prostredi")]
        Material menuMaterial;

        CTexturePackManager texturePackManager;
        bool nowAnimated = false;
        Vector3 defaultImageIlustration;
        float defaultImageWidth;
        const float C_SPEED_ANIM = 0.5f;


        #region Unity methods

        void Awake()
        {
            this.IsAssigned(this.imageIlustration);
            this.IsAssigned(this.textIlustration);
            this.IsAssigned(this.imageIlustrationNext);
            this.IsAssigned(this.imageIlustrationPrev);
            this.IsAssigned(this.containerIlustration);
            this.IsAssigned(this.arrowRight);
            this.IsAssigned(this.arrowLeft);

            texturePackManager = GetComponent<CTexturePackManager>();

            if (texturePackManager.GetTextureCount() == 1)
            {
                arrowRight.SetActive(false);
                arrowLeft.SetActive(false);
            }

            if (texturePackManager.GetTextureCount() == 0)
            {
                gameObject.SetActive(false);
                return;
            }



            defaultImageIlustration = containerIlustration.GetComponent<RectTransform>().localPosition;
            defaultImageWidth = imageIlustration.rectTransform.rect.width;

            ReloadIlustartionImage();

        }
        #endregion

        #region GUI Actions
        /// <summary>
        /// Vyber predchoziho texture packu.
        /// </summary>
        public void button_Left()
        {
            if(nowAnimated)
                return;

            texturePackManager.ActualPackPrev();
            AnimToPrev();
        }
        /// <summary>
        /// Vyber nasledujiciho.
        /// </summary>
        public void button_Right()
        {
            if (nowAnimated)
                return;

            texturePackManager.ActualPackNext();
            AnimToNext();

            CSingleton<CMainGameController>.Instance.helpController.DeactivateCreateNewGameArrowHelp();
        }
        #endregion


        void SetPreviewTexturePack(CTexturePackManager.ETexturePack pTexturePack) {
            menuMaterial.mainTexture = Resources.Load<Texture2D>("TexturePacks/" + pTexturePack + "/AtlasBlocks");
        }

        void AnimToPrev()
        {
            nowAnimated = true;

            LeanTween.moveLocalX(containerIlustration, containerIlustration.gameObject.transform.localPosition.x+defaultImageWidth, C_SPEED_ANIM).setOnComplete(ReloadIlustartionImage);
        }

        void AnimToNext()
        {
            nowAnimated = true;

            LeanTween.moveLocalX(containerIlustration, containerIlustration.gameObject.transform.localPosition.x-defaultImageWidth, C_SPEED_ANIM).setOnComplete(ReloadIlustartionImage);
        }

        void ReloadIlustartionImage()
        {

            var actualPack = texturePackManager.GetActualTexturePack(0);

            SetPreviewTexturePack(actualPack.namePack);

            containerIlustration.GetComponent<RectTransform>().localPosition = defaultImageIlustration;

            imageIlustration.sprite = actualPack.ilustration;

            CSingleton<CCraftingDead>.Instance.selectedTexturePack = actualPack.namePack;

            imageIlustrationNext.sprite = texturePackManager.GetActualTexturePack(1).ilustration;
            imageIlustrationPrev.sprite = texturePackManager.GetActualTexturePack(-1).ilustration;

            textIlustration.text = actualPack.namePack.ToString();

            nowAnimated = false;
        }
    }
}
