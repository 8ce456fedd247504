/*
 * Keeps one object pool per prefab, keyed by the integer id that the prefab's pool-id component
 * reports. Init must run first: it builds a pool for every prefab with a usable id and then drops
 * the prefab array. Get looks up a pool by id and takes an instance from it. Return reads the id
 * from the instance itself, so the caller does not need to know it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SolvoTix
{
    /// <summary>
    /// Bázová kontroler pooly. 
    /// Nutně volat Init na začátku. 
    /// </summary>
    [Serializable]
    public class CPoolControllerBase
    {

        #region Variables

        /// <summary>
        /// Seznam prefabů pro pooly
        /// </summary>
        [SerializeField, Tooltip("Prefaby k instancování")]
        private CPoolIdBase[] prefabs;

        /// <summary>
        /// Pool Holder
        /// </summary>
        [SerializeField, Tooltip("Transform pod kterým jsou všechny pooly")]
        private Transform poolHolder;

        /// <summary>
        /// Pool Database.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, CResourcesPool> poolDatabase = new System.Collections.Generic.Dictionary<int, CResourcesPool>(new IntDictionaryComparer());

        #endregion

        #region Public methods
        /// <summary>
        /// Initialise pool. Call this method before using pool
        /// </summary>
        public void Init()
        {
            // After this loop, prefabs is set to null, so a second Init call would throw on
            // prefabs.Length.
            for (int i = 0; i < prefabs.Length; i++)
            {
                // The id is read from a CPoolIdBase found on the prefab's GameObject. If the
                // GameObject has several, this need not be the serialized one.
                CPoolIdBase poolId = prefabs[i].GetComponent<CPoolIdBase>();
                
                int initialSize = 1;
                int id = 0;
                if (poolId)
                {
                    initialSize = poolId.PoolSize;
                    id = poolId.GetId();
                    if (id != 0)
                    {
                        // A duplicate id is logged and skipped like an id of 0.
                        if (poolDatabase.ContainsKey(id))
                        {
                            Debug.LogError(string.Format("Duplicitní klíč v poolu {0} - {1}", poolHolder.name, id));
                            id = 0;
                        }
                    } else
                    {
                        Debug.LogError("Na prefabu " + prefabs[i].name + " je id 0!");
                    }
                }
                else
                {
                    Debug.LogError("Prefab " + prefabs[i].name + " nemá komponentu nesoucí id poolu!");
                }
                // A prefab without the component, with id 0, or with an id already used gets no
                // pool. Get with that id then logs an error and returns null.
                if (id != 0)
                {
                    // The pool instantiates initialSize inactive copies right away, under its own
                    // child of poolHolder.
                    poolDatabase.Add(id, new CResourcesPool(prefabs[i].gameObject, initialSize, poolHolder));
                }
            }
            prefabs = null;
        }

        public void Return(GameObject pChild, bool pReturnToPoolHolderParent = false)
        {
            Return(pChild.GetComponent<CPoolIdBase>(), pReturnToPoolHolderParent);
        }

        /// <summary>
        /// Returns an instance.
        /// </summary>
        /// <param name="pPoolId"></param>
        /// <param name="pReturnToPoolHolderParent"></param>
        public void Return(CPoolIdBase pPoolId, bool pReturnToPoolHolderParent = false)
        {
            if (pPoolId)
            {
                CResourcesPool pool;
                if (poolDatabase.TryGetValue(pPoolId.GetId(), out pool))
                {
                    // Listeners on the instance are told first. pool.Return then deactivates the
                    // instance and adds it to the free list, ignoring one that is already there.
                    pPoolId.OnReturnToPool();
                    if (pReturnToPoolHolderParent)
                    { 
                        // Reparents to poolHolder itself, not to the pool's per-id child.
                        pPoolId.transform.SetParent(poolHolder);
                    }
                    pool.Return(pPoolId.gameObject);
                }
                else
                {
                    Debug.Log("Objekt není napoolovaný");
                }
            }
            else
            {
                Debug.Log("Objekt který ničím nemá komponentu poolu");
            }
        }

        /// <summary>
        /// Gets an instance.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pIdentificator"></param>
        /// <returns></returns>
        public T Get<T>(int pIdentificator)
            where T : UnityEngine.Object
        {
            CResourcesPool pool;
            if (poolDatabase.TryGetValue(pIdentificator, out pool))
            {
                // An empty pool instantiates more before handing one out: a pool of size 3 makes 3
                // new copies, and a size of 0 makes 1. The instance is activated and its T
                // component returned, or null if it lacks one.
                return pool.Get<T>();
            }
            Debug.LogError("Identifikátor '" + pIdentificator + "' ve seznamu poolů neexisuje, nebo je ve prázdný!");
            return null;
        }

        #endregion

    }
}
