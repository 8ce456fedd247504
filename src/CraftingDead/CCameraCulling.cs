/*
 * Keeps a Unity CullingGroup for the camera on this GameObject, with one bounding sphere slot per
 * registered chunk. OnEnable builds an empty chunk list and the group, then starts a coroutine
 * that turns the group on and off on alternate frames, so culling runs every second frame.
 * AddChunk and RemoveChunk change the list only while the component is enabled. OnDisable disposes
 * the group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CraftingDead {

  /// <summary>
  /// Zajiditi Culling Chunku
  /// </summary>
  public class CCameraCulling : CMonoBehaviour {
    private CullingGroup localCullingGroup;

    private List<CChunk> chunks;

    private BoundingSphere[] spheres;

    void OnEnable() {
      this.chunks = new List<CChunk>();
      this.localCullingGroup = new CullingGroup {
        enabled = false,
        onStateChanged = this.CullingEvent,
        targetCamera = this.gameObject.GetComponent<Camera>()
      };
      this.StartCoroutine(this.CullingCoroutine());
    }

    private IEnumerator CullingCoroutine() {
      while (true) {
        this.localCullingGroup.enabled = true;
        yield return null;
        this.localCullingGroup.enabled = false;
        yield return null;
      }
    }

    /// <summary>
    /// Prida chunk do listu ktery se ma kulovat
    /// </summary>
    /// <param name="chunk">Chunk</param>
    public void AddChunk(CChunk chunk) {
      if (!this.enabled) {
        return;
      }
      this.chunks.Add(chunk);
      this.UpdateCullingGroup();
    }

    /// <summary>
    /// Odebere chunk z listu ktery se ma kulovat
    /// </summary>
    /// <param name="chunk">Chunk</param>
    public void RemoveChunk(CChunk chunk) {
      if (!this.enabled) {
        return;
      }
      this.chunks.Remove(chunk);
      this.UpdateCullingGroup();
    }

    private void UpdateCullingGroup() {
      int count = this.chunks.Count;
      // A new array replaces the old one on every change, so with 3 chunks registered and one
      // removed the group receives a fresh 2-element array.
      this.spheres = new BoundingSphere[count];
      this.localCullingGroup.SetBoundingSpheres(this.spheres);
    }

    private void CullingEvent(CullingGroupEvent pEvent) {
    }

    void OnDisable() {
      this.localCullingGroup.Dispose();
    }
  }
}
