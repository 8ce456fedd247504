namespace CraftingDead {
	using UnityEngine;
	using SolvoTix;

    //Kompas, ktery se rotuje a u ktereho probiha kontrola, zdali je v danem miste postel
	[System.Serializable]
	public class CCompass : CMonoBehaviour {
		// Povinná reference na ikonu postele
		[Tooltip("Povinná reference na ikonu postele")]
		[SerializeField]
		private GameObject bedIcon;
		private Renderer rend;	//Render kompasu
		private float maxIconXPosition;	//Maximalni pozice, do ktereho mohou posouvat ikonu postele

		private Vector3 playerPos;	//Pozice hrace
		private Vector3 playerRot;	//Rotace hrace

		private Vector3 bedPos; //Pozice postele
		private Vector3 bedDirection;	//Smer postele

		private bool bedIconVisible;	//Promenna slouzici k radsimu prepinani kompasu

		private const float TextureOffset = 14f;	//Offset textury, aby zacinala na severu

		private Transform playerTransform;	//Reference na Transform hrace

		/// <summary>
		/// Awake starts with bedIconVisible true and toggles once, so the icon's active state is
		/// flipped from its scene value and the flag is re-read from activeSelf.
		/// </summary>
		private void Awake() {
			CAssert.IsAssigned(bedIcon);

			rend = GetComponent<Renderer>();

			bedIconVisible = true;
			ToggleBedIconVisibility();

			playerTransform = CInGameController.Instance.playerTransform;
			maxIconXPosition = transform.GetComponent<MeshRenderer>().bounds.extents.x;
		}

		 //Vypocet pozice kompasu a postele
		 
		private void Update() {
			ComputeCompassValues(); //Vypocet pozice a rotace kompasu
			ComputeBedIconValues(); //Vypocet pozice, smeru a rotace ikony postele 
		}

		/// Vypocet pozice kompasu, na aktulni pozici se vrati hodnota nastaveni textury kompasu na pozici podle ukazatele smeru hrace
		private void ComputeCompassValues() {
			playerRot = playerTransform.rotation.eulerAngles;
			SetCompassOffset(playerRot.y);
		}

		/// Vypocet ikony postele (pozicovani ikony postele, a rotace ikony na aktualni pozici hrace)
		private void ComputeBedIconValues() {
			if (CInGameController.Instance.world.bedPositions.Count>0) { //Pokud existuji postele
				if (!bedIconVisible) {//Pokud ikona postele neni viditelna, zobrazi se
					ToggleBedIconVisibility();
				}

				//Pozice hrace, postele a smer postele
				playerPos = playerTransform.position;
				bedPos = CInGameController.Instance.world.GetLastBedPosition(playerPos); //Kontrola nejblizsi postele
				// The y component is zeroed so height difference does not change the angle; only
				// the horizontal direction to the bed counts.
				bedDirection = new Vector3(bedPos.x - playerPos.x, 0f, bedPos.z - playerPos.z);

				//Vypocet uhlu mezi kameros a smerem postele
				float angle = Vector3.Angle(playerTransform.forward, bedDirection);
				// Vector3.Angle is always 0 to 180, so the sign of the cross product's y decides
				// left or right; a negative y makes the angle negative.
				if (Vector3.Cross(playerTransform.forward, bedDirection).y < 0) {
					angle = -angle;
				}

				SetBedIconPosition(angle);
			}
			else { //Pokud postele nexistuji
				if (bedIconVisible) { //A pokud jeste overlay ikony je viditelny
					ToggleBedIconVisibility(); //Skryj ho
				}

			}
		}

		//Prepinani viditelnosti ikony postele
		private void ToggleBedIconVisibility() {    
			bedIcon.SetActive(!bedIcon.activeSelf);
			bedIconVisible = bedIcon.activeSelf;
		}

		//Nastaveni textury kompasu
		private void SetCompassOffset(float playerAngle) {
			// The texture offset wraps once per 360 degrees; for example a heading of 90 gives (90
			// + 180 + 14) / 360 ≈ 0.789.
			float angle = (playerAngle + 180f + TextureOffset) / 360;
			rend.material.mainTextureOffset = new Vector2(angle, 0f);
		}

		//Nastaveni pozice ikony postele
		private void SetBedIconPosition(float anglePlayerBed) {
			bedIconVisible = true;

			// The angle is scaled from -180..180 to -1..1, so a bed directly behind puts the icon
			// at the compass edge, maxIconXPosition.
			float angle = anglePlayerBed / 180;
			Vector3 iconPos = bedIcon.transform.localPosition;
			iconPos.x = maxIconXPosition * angle;
			bedIcon.transform.localPosition = iconPos;
		}
	}
}
