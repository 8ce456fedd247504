namespace CraftingDead {
	using UnityEngine;
	using SolvoTix;

    //Manager pro uzivatelske rozhrani zobarazujici stav hrace, jako je zbroj a zdravi
    public class CInfoPlayerManager : CMonoBehaviour {
        
		//Povinne. Reference na ikonu srdce
		[Tooltip("Povinne. Reference na ikonu srdce")]
		[SerializeField]
		private GameObject healthIcon;

		//Povinne. Reference na ikonu zbroje
		[Tooltip("Povinne. Reference na ikonu zbroje")]
		[SerializeField]
		private GameObject armorIcon;

		//Na jakou velikost se bude scalovat
		[Tooltip("Na jakou velikost se bude scalovat")]
		[SerializeField]
		private float scaleFactor = 1.25f;
		//Jak dlouho bude trvat scalovani
		[Tooltip("Jak dlouho bude trvat scalovani")]
		[SerializeField]
		private float pulseTime = 3f;

		private Vector2 maxScaleVec;	//Maximalni scale
		private Vector2 origScaleVec;	//Puvodni scale

		private void Awake() {
			CAssert.AutoCheck(this);
			maxScaleVec = new Vector2(scaleFactor, scaleFactor);
			origScaleVec = new Vector2(1, 1);
		}

		//Vyuziti Lean Tween pro scalovani UI prvku srdce
		public void PulseHealth() {
			// Each call starts a new tween without cancelling any running one, so rapid pulses can
			// overlap on the same icon.
			LTDescr descr = LeanTween.scale(healthIcon, maxScaleVec, pulseTime);	//Scalovani
			// The return tween takes pulseTime again, so a full pulse lasts twice pulseTime, 6
			// seconds by default.
			descr.setOnComplete( () => {	//Po skonceni scalovani se vrat na exaktni scale
				LeanTween.scale(healthIcon, origScaleVec, pulseTime);
			});
		}

		//Vyuziti Lean Tween pro scalovani UI prvku zbroje
		public void PulseArmor() {
			LTDescr descr = LeanTween.scale(armorIcon, maxScaleVec, pulseTime);	//Scalovani
			descr.setOnComplete( () => {	//Po skonceni scalovani se vrat na exaktni scale
				LeanTween.scale(armorIcon, origScaleVec, pulseTime);
			});
		}
	}   
}
