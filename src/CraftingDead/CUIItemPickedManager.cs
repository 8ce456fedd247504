namespace CraftingDead {
	using UnityEngine;
	using SolvoTix;

    //Manager pro uzivatelske rozhrani zbierajici polozky reprezentujici pridani predmetu do inventare
    public class CUIItemPickedManager : CMonoBehaviour {
        
		//UI ziskanych polozek
		[Tooltip("UI ziskanych polozek")]
		[SerializeField]
		private CUIItemPickedComponent[] uiItems;

		//Pocitadlo pro UI polozky
		private int uiItemPointer;	

		private void Awake() {
			CAssert.AutoCheck(this);
		}
        
		//Vlozeni nove polozky do UI (a ta nejstarsi se odstrani)
		public void PickedItem(EBlockType pType, int pAmount = 1) {
			// The loop is fixed at 3 slots, so uiItems must hold at least three entries.
			for (int i = 0; i<3; i++) {
				if(i==uiItemPointer){
					uiItems[i].PickedItem(pType, pAmount);
				}
				else{
					uiItems[i].Move();
				}
			}
			// The pointer cycles 0, 1, 2, so the oldest slot is reused and the others shift up.
			uiItemPointer = (uiItemPointer+1) % 3;
		}
	}
}
