/*
 * Shows or hides a chunk's opaque and transparent mesh renderers together, following visibility
 * change events from a CullingGroup. The group is created in OnEnable, watches the main camera at
 * that moment, and is disposed in OnDisable.
 */
using UnityEngine;

namespace CraftingDead {

  /// <summary>
  /// Zajiditi Culling Chunku
  /// </summary>
  [System.Obsolete("Je to pomale, pouzivat CCameraCulling")]
  public class CChunkCulling : CMonoBehaviour {
    private CullingGroup localCullingGroup;

    [SerializeField]
    private MeshRenderer meshRenderer;

    [SerializeField]
    private MeshRenderer meshRendererTransparent;

    void OnEnable() {
      this.localCullingGroup = new CullingGroup();
      // Offset by 5 on each axis with radius 5, so a transform at (0,0,0) gives a sphere centred
      // at (5,5,5) that spans 0 to 10 along each axis.
      BoundingSphere boundingSphere = new BoundingSphere {
        position = this.transform.position + new Vector3(5f, 5f, 5f),
        radius = 5f
      };
      this.localCullingGroup.onStateChanged = this.CullingEvent;
      this.localCullingGroup.SetBoundingSpheres(new[] {boundingSphere});
      this.localCullingGroup.targetCamera = Camera.main;
    }

    private void CullingEvent(CullingGroupEvent pEvent) {
      this.meshRenderer.enabled = pEvent.isVisible;
      this.meshRendererTransparent.enabled = pEvent.isVisible;
    }

    void OnDisable() {
      this.localCullingGroup.Dispose();
    }
  }
}
