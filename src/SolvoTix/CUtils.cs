using System.Collections.Generic;
using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// Small engine helpers.
	/// </summary>
	public static class CUtils
	{
		/// <summary>
		/// Sets the object's own active state, only when it differs, so no needless
		/// OnEnable/OnDisable runs.
		/// </summary>
		public static void SetActive(GameObject pObject, bool pActive)
		{
			if(pObject.activeSelf != pActive)
			{
				pObject.SetActive(pActive);
			}
		}

		/// <summary>
		/// The screen's resolutions, one entry per size, smallest first, so the last is the largest.
		/// Never empty: when the screen lists none, the current resolution is returned.
		/// </summary>
		public static List<Resolution> GetAvailableResolutions()
		{
			List<Resolution> t_Result = new List<Resolution>();
			Resolution[] t_All = Screen.resolutions;
			if(t_All != null)
			{
				for(int i = 0; i < t_All.Length; i++)
				{
					bool t_Known = false;
					for(int j = 0; j < t_Result.Count; j++)
					{
						if(t_Result[j].width == t_All[i].width && t_Result[j].height == t_All[i].height)
						{
							t_Known = true;
							break;
						}
					}
					if(!t_Known)
					{
						t_Result.Add(t_All[i]);
					}
				}
			}

			if(t_Result.Count == 0)
			{
				t_Result.Add(Screen.currentResolution);
			}

			t_Result.Sort((a, b) => a.width != b.width ? a.width.CompareTo(b.width) : a.height.CompareTo(b.height));
			return t_Result;
		}
	}
}
