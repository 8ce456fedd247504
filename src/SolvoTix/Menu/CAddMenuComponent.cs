using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// Marks a GameObject as a named menu of a <see cref="CMenuManager"/>. The manager shows and
	/// hides the object and tells the game whether the menu pauses it.
	/// </summary>
	public class CAddMenuComponent : MonoBehaviour
	{
		[SerializeField, Tooltip("Jmeno menu; prazdne = jmeno objektu")]
		private string menuName;

		[SerializeField, Tooltip("Zda otevrene menu pauzuje hru")]
		private bool pauseGame = true;

		/// <summary>
		/// The name the menu is shown by: the set name, or the GameObject's name when none is set.
		/// </summary>
		public string MenuName
		{
			get { return string.IsNullOrEmpty(menuName) ? gameObject.name : menuName; }
			set { menuName = value; }
		}

		/// <summary>
		/// Whether the game is paused while this menu is the one on top.
		/// </summary>
		public bool PauseGame
		{
			get { return pauseGame; }
			set { pauseGame = value; }
		}
	}
}
