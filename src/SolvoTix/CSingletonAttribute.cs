using System;

namespace SolvoTix
{
	/// <summary>
	/// Marks a <see cref="CSingleton{T}"/> type that is created on first use of its Instance when no
	/// instance exists yet: either as a new GameObject carrying the component, or as a copy of the
	/// prefab at <see cref="Path"/> in Resources.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public sealed class CSingletonAttribute : Attribute
	{
		/// <summary>
		/// Resources path of the prefab to instantiate, or null for a new empty GameObject.
		/// </summary>
		public string Path { get; private set; }

		/// <summary>
		/// Whether the singleton's GameObject survives scene loads (DontDestroyOnLoad).
		/// </summary>
		public bool Persistent { get; private set; }

		/// <summary>
		/// The singleton is created as a new GameObject with the component added.
		/// </summary>
		/// <param name="pPersistent">Keep it across scene loads.</param>
		public CSingletonAttribute(bool pPersistent)
			: this(null, pPersistent)
		{
		}

		/// <summary>
		/// The singleton is created from the prefab at the given Resources path.
		/// </summary>
		/// <param name="pPath">Resources path of the prefab.</param>
		/// <param name="pPersistent">Keep it across scene loads.</param>
		public CSingletonAttribute(string pPath, bool pPersistent)
		{
			Path = pPath;
			Persistent = pPersistent;
		}
	}
}
