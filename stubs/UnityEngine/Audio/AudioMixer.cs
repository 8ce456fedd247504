// Stand-in for UnityEngine.Audio: AudioMixer keeps exposed parameters so SetFloat/GetFloat round-trip.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	/// <summary>A mixer asset with named exposed float parameters (e.g. "MasterVolume").</summary>
	public partial class AudioMixer : Object
	{
		private readonly Dictionary<string, float> mParameters = new Dictionary<string, float>();

		/// <summary>Stores the parameter's value.</summary>
		public bool SetFloat(string pName, float pValue)
		{
			mParameters[pName] = pValue;
			return true;
		}

		/// <summary>The value last set (false and 0 when never set).</summary>
		public bool GetFloat(string pName, out float pValue)
		{
			return mParameters.TryGetValue(pName, out pValue);
		}
	}
}
