using UnityEngine;

namespace SolvoTix
{
	/// <summary>
	/// Base of a configuration asset of which one copy is used. The asset is loaded once from the
	/// Resources path given by <see cref="CAssetPathAttribute"/> on T (the type name when absent) and
	/// cached.
	/// </summary>
	/// <typeparam name="T">The derived type itself.</typeparam>
	public abstract class CScriptableSingleton<T> : ScriptableObject
		where T : CScriptableSingleton<T>
	{
		private static T instance;
		private static readonly object instanceLock = new object();

		/// <summary>
		/// The loaded asset. When the asset is missing, an instance with default values is created
		/// and a warning logged, so the game runs with the defaults.
		/// </summary>
		public static T Instance
		{
			get
			{
				T t_Instance = instance;
				if(!ReferenceEquals(t_Instance, null) && t_Instance != null)
				{
					return t_Instance;
				}

				lock(instanceLock)
				{
					if(ReferenceEquals(instance, null) || instance == null)
					{
						string t_Path = GetAssetPath();
						t_Instance = Resources.Load<T>(t_Path);
						if(t_Instance == null)
						{
							Debug.LogWarning("Asset '" + t_Path + "' of " + typeof(T).Name + " not found, using default values");
							t_Instance = CreateInstance<T>();
						}
						instance = t_Instance;
					}
					return instance;
				}
			}
		}

		private static string GetAssetPath()
		{
			object[] t_Attributes = typeof(T).GetCustomAttributes(typeof(CAssetPathAttribute), false);
			if(t_Attributes.Length > 0)
			{
				return ((CAssetPathAttribute)t_Attributes[0]).Path;
			}
			return typeof(T).Name;
		}
	}
}
