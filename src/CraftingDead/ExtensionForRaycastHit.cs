using UnityEngine;

namespace CraftingDead {

  /// <summary>
  /// Metody pro ulehceni práce se třidou RaycastHit
  /// </summary>
  public static class ExtensionForRaycastHit {
    /// <summary>
    /// Vrato true pokud nalezena kolizni hit
    /// </summary>
    /// <param name="hit">RaycastHit</param>
    /// <returns>True pokud nalezeno</returns>
    public static bool IsColliderHit(this RaycastHit hit) {
      // A hit with no collider, such as a default RaycastHit, is not a hit; triggers are left out.
      return hit.collider.IsNotNull() && !hit.collider.isTrigger;
    }

    /// <summary>
    /// Vrato true pokud nalezen hit na triggeru
    /// </summary>
    /// <param name="hit">RaycastHit</param>
    /// <returns>True pokud nalezeno</returns>
    public static bool IsTriggerHit(this RaycastHit hit) {
      // Counts only trigger colliders, the opposite of IsColliderHit.
      return hit.collider.IsNotNull() && hit.collider.isTrigger;
    }

    /// <summary>
    /// Vrato true pokud hit narazil do hrace
    /// </summary>
    /// <param name="pHit">Hit</param>
    /// <returns>True pokud hit narazil do hrace</returns>
    public static bool IsPlayer(this RaycastHit pHit) {
      // The component reference converts to bool through Unity's object check, true when it is
      // present.
      return pHit.transform.gameObject.GetComponent<CPlayerManager>();
    }

    /// <summary>
    /// Vrato true pokud hit narazil do bloku
    /// </summary>
    /// <param name="pHit">Hit</param>
    /// <returns>True pokud hit narazil do bloku</returns>
    public static bool IsBlock(this RaycastHit pHit) {
      // Blocks have no own object, so a hit counts as a block when the transform holds a CChunk;
      // it throws when there is no hit transform.
      return pHit.transform.gameObject.GetComponent<CChunk>();
    }
  }
}
