using UnityEngine;

/// <summary>
/// Base for PoolId. Each pooled object need component, who inherit class CPoolIdBase.
/// Note: one pooled GameObject can have more than 1 class who inheritance CPoolIdBase
/// </summary>
namespace SolvoTix {
	public abstract class CPoolIdBase : CExtendedMonoBehaviour {

		#region Variables

		/// <summary>
		/// Collected once in Awake, including inactive children is not requested, so only the
		/// children active at that time are reset on return.
		/// </summary>
		private IPoolable[] poolables;

		#endregion

		abstract public int GetId();

		abstract public CPoolControllerBase GetPoolController();

		#region Editor

		/// <summary>
		/// Velikost poolu - kolik vytid najednou
		/// </summary>
		[SerializeField, Tooltip("počet instancí, které budou vytvořeny")] private int poolSize = 1;
		#endregion

		#region  MonoBehaviour functions

		private void Awake() {
			poolables = GetComponentsInChildren<IPoolable>();
		}

		#endregion

		#region Public methods
		/// <summary>
		/// Funkce pro volání, když se Object vrací do PoolControlleru
		/// </summary>
		public void OnReturnToPool() {
			for(int i = 0; i < poolables.Length; i++) {
				poolables[i].OnReturnToPool();
			}	
		}

		/// <summary>
		/// Funkce pro určení velikosti poolu podle tohoto objektu
		/// </summary>
		/// <returns></returns>
		public int PoolSize {
			get
			{ return poolSize; }
		}

		#endregion
	}
}
