using SolvoTix;
using UnityEngine;

namespace CraftingDead {
  /// <summary>
  /// Zajistuje sprites
  /// </summary>
  public class CSpriteCache : CMonoBehaviour {
    /// <summary>Material na nontransparentni bloky chunku</summary>
    [SerializeField]
    [Tooltip("Material na nontransparentni bloky chunku")]
    private Material chunkMaterialNonTransparent;

    /// <summary>Material na transparentni bloky chunku</summary>
    [SerializeField]
    [Tooltip("Material na transparentni bloky chunku")]
    private Material chunkMaterialTransparent;

    /// <summary>Material na nontransparentni blok v ruce hrace</summary>
    [SerializeField]
    [Tooltip("Material na nontransparentni blok v ruce hrace")]
    private Material inHandMaterialNonTransparent;

    /// <summary>Material na transparentni blok v ruce hrace</summary>
    [SerializeField]
    [Tooltip("Material na transparentni blok v ruce hrace")]
    private Material inHandMaterialTransparent;

    /// <summary>Reference na texturu</summary>
    [SerializeField]
    [Tooltip("Povinne. Atlas textur")]
    private Texture2D atlasTexture;

    /// <summary>Reference na texturu ktera je v atlasu pro ikony</summary>
    [SerializeField]
    [Tooltip("Povinne. Atlas ikon")]
    private Texture2D atlasSpriteTexture;

    /// <summary>Aktualni nastaveny paket textur</summary>
    public CTexturePackManager.ETexturePack ActualTexturePack { get; private set; }

    /// <summary>
    /// ActualTexturePack starts at None so the first SetTexturePack call always loads, whatever
    /// pack is requested.
    /// </summary>
    private void Awake() {
      this.AutoCheck(EObjectsToCheck.All);
      this.ActualTexturePack = CTexturePackManager.ETexturePack.None;
    }

    /// <summary>
    /// Nastavi novy typ balicku textur
    /// </summary>
    /// <param name="pTexturePack"></param>
    public void SetTexturePack(CTexturePackManager.ETexturePack pTexturePack = CTexturePackManager.ETexturePack.Normal) {
      // Asking for the pack already in use returns early, which avoids unloading and reloading the
      // same atlases.
      if (this.ActualTexturePack == pTexturePack) {
        return;
      }
      // The old atlases are unloaded before the new ones load; sprites and textures cut from them
      // earlier keep pointing at the unloaded data.
      Resources.UnloadAsset(this.atlasTexture);
      Resources.UnloadAsset(this.atlasSpriteTexture);
      // Paths are built from the enum name, e.g. pack Normal loads
      // "TexturePacks/Normal/AtlasBlocks"; every pack needs both atlases under that name.
      this.atlasTexture = Resources.Load<Texture2D>("TexturePacks/" + pTexturePack + "/AtlasBlocks");
      this.atlasSpriteTexture = Resources.Load<Texture2D>("TexturePacks/" + pTexturePack + "/AtlasIcons");
      this.ActualTexturePack = pTexturePack;
      // All four materials share the block atlas, so chunks and the in-hand block switch packs
      // together.
      this.chunkMaterialNonTransparent.mainTexture = this.atlasTexture;
      this.chunkMaterialTransparent.mainTexture = this.atlasTexture;
      this.inHandMaterialNonTransparent.mainTexture = this.atlasTexture;
      this.inHandMaterialTransparent.mainTexture = this.atlasTexture;
    }

    /// <summary>
    /// Vrati sprite zadane pozice z cacheovaneho atlasu
    /// </summary>
    /// <param name="pSpriteRect">Pozice spritu v textuře</param>
    /// <param name="pMeshType">Parametr jak se bude renderovat sprite</param>
    /// <returns>Nalezeny sprite</returns>
    public Sprite GetSprite(Rect pSpriteRect, SpriteMeshType pMeshType) {
      // pSpriteRect is in normalised 0..1 atlas units; e.g. x 0.25 on a 512 wide atlas becomes
      // pixel 128.
      pSpriteRect.x *= this.atlasSpriteTexture.width;
      pSpriteRect.y *= this.atlasSpriteTexture.height;
      pSpriteRect.width *= this.atlasSpriteTexture.width;
      pSpriteRect.height *= this.atlasSpriteTexture.height;
      // Pivot is the centre and 100 pixels make one world unit; a new Sprite is created on every
      // call, so callers should keep the result.
      return Sprite.Create(this.atlasSpriteTexture, pSpriteRect, CVector2.half, 100, 0, pMeshType);
    }

    /// <summary>
    /// Vrati texturu zadane pozice z cacheovaneho atlasu
    /// </summary>
    /// <param name="pTextureRect">Pozice textury</param>
    /// <param name="pUseSpriteAtlas">True, pokud se ma pouzivat atlas sprites</param>
    /// <returns>Nalezena textura</returns>
    public virtual Texture2D GetTexture(Rect pTextureRect, bool pUseSpriteAtlas = false) {
      // Same normalised-to-pixel scaling as GetSprite, against whichever atlas is chosen.
      if (pUseSpriteAtlas) {
        pTextureRect.x *= this.atlasSpriteTexture.width;
        pTextureRect.y *= this.atlasSpriteTexture.height;
        pTextureRect.width *= this.atlasSpriteTexture.width;
        pTextureRect.height *= this.atlasSpriteTexture.height;
      } else {
        pTextureRect.x *= this.atlasTexture.width;
        pTextureRect.y *= this.atlasTexture.height;
        pTextureRect.width *= this.atlasTexture.width;
        pTextureRect.height *= this.atlasTexture.height;
      }
      // Width and height are truncated to whole pixels, so a rect spanning a fraction of a pixel
      // loses that fraction.
      Texture2D texture = new Texture2D((int) pTextureRect.width, (int) pTextureRect.height);
      // GetPixels needs the atlas to be readable and the rect inside its bounds.
      Color[] pixels = !pUseSpriteAtlas ? this.atlasTexture.GetPixels((int) pTextureRect.x, (int) pTextureRect.y, (int) pTextureRect.width, (int) pTextureRect.height) : this.atlasSpriteTexture.GetPixels((int) pTextureRect.x, (int) pTextureRect.y, (int) pTextureRect.width, (int) pTextureRect.height);
      texture.SetPixels(pixels);
      // Apply uploads the copied pixels to the GPU; without it the new texture renders empty.
      texture.Apply();
      return texture;
    }
  }
}
