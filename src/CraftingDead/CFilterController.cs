using SolvoTix;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead {
  /// <summary>
  /// Ovladani filtru ktery se prekryva na obrazovku
  /// Pouzivano pro filtry na obrazovce
  /// </summary>
  public class CFilterController : CMonoBehaviour {
    /// <summary>Reference na image, ktery bude slouzit jako filtr</summary>
    [Tooltip("Povinne. Reference na image, ktery bude slouzit jako filtr")]
    [SerializeField]
    private Image filter;

    /// <summary>Kamera hrace</summary>
    [Tooltip("Povinne. Kamera hrace")]
    [SerializeField]
    private Camera cam;

    /// <summary>
    /// Tracks which of the two looks is applied so the colour and field of view are written only on
    /// a change, not every frame.
    /// </summary>
    private bool isFilterActive;

    /// <summary>Reference na svet</summary>
    private CWorld world;

    /// <summary>Transform hrace</summary>
    private Transform playerTransform;

    /// <summary>
    /// When false, Update does nothing at all; only Reset sets it back to true in this class.
    /// </summary>
    private bool active = true;

    /// <summary>Filtr v vode</summary>
    private Color waterFilter = new Color(0.0f, 0.0f, 1.0f, 0.2f);

    /// <summary>Normalni filtr</summary>
    private Color normalFilter = new Color(1.0f, 1.0f, 1.0f, 0.0f);

    /// <summary>
    /// Nastavime reference
    /// </summary>
    void Awake() {
      // The in-game controller singleton must already hold the world and player transform here,
      // since both are cached once and never refreshed.
      this.AutoCheck(EObjectsToCheck.All);
      this.world = CSingleton<CInGameController>.Instance.world;
      this.playerTransform = CSingleton<CInGameController>.Instance.playerTransform;
    }

    /// <summary>
    /// Resetuje filtr
    /// </summary>
    public void Reset() {
      // Reset clears the sprite and makes the filter fully transparent, but leaves isFilterActive
      // and the field of view as they were.
      this.filter.sprite = null;
      Color color = this.filter.color;
      color.a = 0.0f;
      this.filter.color = color;
      this.active = true;
    }

    /// <summary>
    /// Updatujeme stav filtru podle bloku u hrace
    /// </summary>
    void Update() {
      if (!this.active) {
        return;
      }
      // Samples the block one unit above the player's local position, roughly head height, so only
      // a submerged head turns the filter on.
      CBlock block = this.world.GetBlock(((CPosition3) this.playerTransform.localPosition).Append(0, 1, 0), true);
      // POKUD NENI FILTR AKTIVNI
      if (!this.isFilterActive) {
        if (block != null && block.type == EBlockType.Water01) {
          this.filter.color = this.waterFilter;
          // Underwater the field of view widens to 90; leaving water sets it to 85, which
          // overrides any other value set on the camera.
          this.cam.fieldOfView = 90f;
          this.isFilterActive = true;
        }
      }
      // POKUD JE FILTR AKTIVNI
      else {
        // A missing block counts as leaving the water, so air or unloaded space turns the filter
        // off.
        if (block == null || block.type != EBlockType.Water01) {
          this.filter.color = this.normalFilter;
          this.cam.fieldOfView = 85f;
          this.isFilterActive = false;
        }
      }
    }
  }
}
