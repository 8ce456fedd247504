namespace CraftingDead {
	using System.Collections;
	using UnityEngine;
	using SolvoTix;

    /**
	* Represents blood game effect 
	*/
	public class CBloodParticleManager : CMonoBehaviour {
        
		//Reference na pool kontroler
		[SerializeField]
		private CPoolControllerBase poolManager; 

		private void Awake() {
			CAssert.AutoCheck(this);
			// The pool is initialised here, so ShowBloodParticle must not run before Awake.
			this.poolManager.Init();
		}

		//Zobrazeni krvi
		public IEnumerator ShowBloodParticle(Vector3 pPos, Vector3 pDir, bool pIsSmall = false) {
			// With blood disabled the coroutine ends at once and no pool item is taken.
			if (CSingleton<CCraftingDead>.Instance.settings.BloodEnabled) {
				CBloodParticlePoolId cell;  //Pool do ktereho bude partikle priazen
				if(pIsSmall) {
					cell = this.poolManager.Get<CBloodParticlePoolId>((int) EBloodParticleId.BLUE);
				} else {
					cell = this.poolManager.Get<CBloodParticlePoolId>((int) EBloodParticleId.RED);
				}

				ParticleSystem particle = cell.GetComponent<ParticleSystem>();

				//Nastaveni krve na pozadovanou pozici, a zobrazeni krve
				cell.transform.position = pPos;
				// Stop and Clear before Play restart a reused pooled effect from empty.
				particle.Stop();
				particle.Clear();
				particle.Play();

				// Waits only the main duration; particles with longer lifetimes may still be alive
				// when returned.
				yield return new WaitForSeconds(particle.main.duration); //Vyckani krvi

				//Vraceni partikle do poolu
				this.poolManager.Return(cell.gameObject, false);
			}
		}
	}
}
