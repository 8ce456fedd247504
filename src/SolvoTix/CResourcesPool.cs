using System.Collections.Generic;
using UnityEngine;

using System;

namespace SolvoTix {
    /// <summary>
    /// Pool of inactive instances of one prefab
    /// </summary>
    public class CResourcesPool {
        /// <summary>
        /// Vlastně transform pro všechny poolové instance
        /// </summary>
        private Transform poolHolder;

        public int InitialCacheSize { get; private set; }

        public Transform ParentObject { get; private set; }

        /// <summary>
        /// reference na prefab
        /// </summary>
        private GameObject prefab;

        /// <summary>
        /// volné objekty v poolu
        /// </summary>
        private List<GameObject> freeObjects = new List<GameObject>();
        public List<GameObject> FreeObjects { get { return freeObjects; } }

        /// <summary>
        /// Create new pool.
        /// </summary>
        /// <param name="pPrefab">Prefab.</param>
        /// <param name="pInitialCacheSize">Size of pool</param>
        /// <param name="pPoolHolder">Parental transform for all pooled instances</param>
        public CResourcesPool(GameObject pPrefab, int pInitialCacheSize, Transform pPoolHolder) {
            InitialCacheSize = pInitialCacheSize;
            prefab = pPrefab;
            poolHolder = pPoolHolder;
            CreateParentObject();
            // A size of 0 or less creates nothing up front; Get then fills the pool lazily.
            if (InitialCacheSize > 0) {
                CreateResources(InitialCacheSize);
            }
        }

        /// <summary>
        /// Creates the parent GameObject for free instances. Name is on id prefab
        /// </summary>
        private void CreateParentObject() {
            // The holder is named by the prefab's pool id, so the prefab must carry CPoolIdBase or
            // this throws.
            GameObject obj = new GameObject() {
                name = prefab.GetComponent<CPoolIdBase>().GetId().ToString()
            };
            obj.transform.SetParent(poolHolder);
            ParentObject = obj.transform;
        }

        /// <summary>
        /// Finalizers run on the GC thread, so this touches only managed fields and no Unity
        /// objects.
        /// </summary>
        ~CResourcesPool() {
            prefab = null;
            freeObjects.Clear();
        }

        /// <summary>
        /// Destroy pool.
        /// </summary>
        public void CleanupInstance() {
            prefab = null;
            freeObjects.Clear();
            GameObject.Destroy(ParentObject.gameObject);
        }

        /// <summary>
        /// Returns free item
        /// </summary>
        /// <typeparam name="T">Type of object</typeparam>
        /// <returns>Instance of object T</returns>
        public T Get<T>()
            where T : UnityEngine.Object {

            // An empty pool grows by InitialCacheSize, at least 1, e.g. 5 new instances when the
            // size is 5, or 1 when it is 0.
            if (freeObjects.Count == 0) // when count is 0, create more new core objects
            {
                CreateResources(Mathf.Max(1, InitialCacheSize));
            }

            if (freeObjects.Count > 0) {
                // The oldest free instance is taken from the front of the list; RemoveAt(0) shifts
                // the rest, a cost of O(n).
                GameObject freeInstance = freeObjects[0];
                freeObjects.RemoveAt(0);
                freeInstance.SetActive(true);
                T component = freeInstance.GetComponent<T>();
                // A missing component is logged, but the instance is already active and out of the
                // list, so it becomes unreachable unless the caller returns it.
                if (!component) {
                    Debug.LogError(string.Format("Požadovaný obejkt {0} nemá komponentu {1}", freeInstance.name, typeof(T)));
                }
                return component;
            }

            return null;
        }

        /// <summary>
        /// Return GameObject to pool and deactivate him
        /// </summary>
        public void Return(GameObject pObject) {
            if (pObject == null) {
                Debug.LogWarning("You are trying return null object");
                return;
            }
            // Returning twice is ignored, so one instance can never be handed out twice.
            if (freeObjects.Contains(pObject)) {
                return;
            }
            freeObjects.Add(pObject);
            pObject.SetActive(false);
        }

        /// <summary>
        /// Creates initial resources (instances). Instances are in child of holder and are inactive. 
        /// After create GameObejcts, they are push to list of free objects.
        /// </summary>
        /// <param name="pNumberOfItems">count of created instances</param>
        private void CreateResources(int pNumberOfItems) {
            if (prefab == null) {
                Debug.LogWarning("Can't initialize Object poool because prefab is null");
            } else {
                for (int index = pNumberOfItems; index > 0; index--) {
                    GameObject obj = GameObject.Instantiate(prefab, ParentObject);
                    CUtils.SetActive(obj, false);
                    // The suffix is the free count at creation time, so names can repeat once
                    // instances have been taken and new ones created.
                    obj.name = obj.name + freeObjects.Count;
                    freeObjects.Add(obj);
                }
            }
        }

        /// <summary>
        /// Doplní pooly. Nepoužívat, za běhu se to zase chová divně
        /// </summary>
        /// <param name="pCount">počet instancí</param>
        public void AddToPool(int pCount) {
            for (int i = 0; i < pCount; i++) {
                // Unlike CreateResources, these are instantiated at the root and only then
                // reparented.
                GameObject obj = GameObject.Instantiate(prefab);
                obj.SetActive(false);
                obj.name = obj.name + freeObjects.Count;
                obj.transform.SetParent(ParentObject);
                freeObjects.Add(obj);
            }
        }
    }
}
