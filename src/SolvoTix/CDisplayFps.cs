/*
 * A Unity component that must sit beside a UI Text and holds two inspector settings: a text
 * refresh interval, defaulting to 0.5, and an auto-start flag.
 */
using UnityEngine;

namespace SolvoTix
{
	[RequireComponent(typeof (UnityEngine.UI.Text))]
	public class CDisplayFps : MonoBehaviour
	{
		[SerializeField]
		[Tooltip("Ako casto sa bude aktualizovat text")]
		private float updateTime = 0.5f;

		[SerializeField]
		[Tooltip("Ci sa ma skript zapnut automaticky")]
		private bool autoStart = true;

		public void EnableCounter()
		{
		}

		public void DisableCounter()
		{
		}
	}
}
