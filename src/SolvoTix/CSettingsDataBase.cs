/*
 * Abstract serializable base for one group of settings. Subclasses must supply defaults and may
 * override Apply, and Clone returns a shallow memberwise copy.
 */
using UnityEngine;

namespace SolvoTix
{
	[System.Serializable]
	public abstract class CSettingsDataBase : System.ICloneable
	{
		public virtual void Apply()
		{
		}

		public abstract void LoadDefaults();

		protected CSettingsDataBase()
		{
		}

		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}
}
