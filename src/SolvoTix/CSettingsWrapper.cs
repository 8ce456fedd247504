/*
 * Generic base that collects a fixed array of settings groups from the subclass and applies or
 * resets them together. GetDataSets is called from this base constructor, so it runs before the
 * derived constructor body has executed. LoadAllDefaults resets and then applies each group in
 * array order.
 */
using UnityEngine;

namespace SolvoTix
{
	[System.Serializable]
	public abstract class CSettingsWrapper<TClass> where TClass : CSettingsWrapper<TClass>
	{
		protected CSettingsDataBase[] settingsDataBases = null;

		protected abstract CSettingsDataBase[] GetDataSets();

		public abstract void Apply(TClass pCurrentSettings);

		public abstract void Clone(TClass pFrom);

		protected CSettingsWrapper()
		{
			settingsDataBases = GetDataSets();
		}

		public void ApplyAll()
		{
			for(int i = 0; i < settingsDataBases.Length; i++)
			{
				settingsDataBases[i].Apply();
			}
		}

		public void LoadDefaults(CSettingsDataBase pCurrentSettings)
		{
			pCurrentSettings.LoadDefaults();
			pCurrentSettings.Apply();
		}

		public void LoadAllDefaults()
		{			
			for(int i = 0; i < settingsDataBases.Length; i++)
			{
				settingsDataBases[i].LoadDefaults();
				settingsDataBases[i].Apply();
			}

			Debug.Log("Load & Save");
		}
	}
}
