using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// Shows one page of a set of tab pages at a time.
	/// </summary>
	public class CBookmarks : MonoBehaviour
	{
		[SerializeField, Tooltip("Stranky jednotlivych zalozek, v poradi indexu")]
		private GameObject[] pages;

		/// <summary>
		/// Index of the page shown (-1 before the first SetBookmark).
		/// </summary>
		public int activeBookmark { get; private set; } = -1;

		/// <summary>
		/// Shows page pIndex at once and hides the others.
		/// </summary>
		public void SetBookmark(int pIndex)
		{
			if(pages != null)
			{
				for(int i = 0; i < pages.Length; i++)
				{
					if(pages[i] != null && i != pIndex)
					{
						CUtils.SetActive(pages[i], false);
					}
				}
				if(pIndex >= 0 && pIndex < pages.Length && pages[pIndex] != null)
				{
					CUtils.SetActive(pages[pIndex], true);
				}
			}
			activeBookmark = pIndex;
		}
	}
}
