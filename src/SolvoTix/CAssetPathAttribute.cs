using System;

namespace SolvoTix
{
	/// <summary>
	/// Gives the Resources path under which a <see cref="CScriptableSingleton{T}"/> asset is loaded.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class CAssetPathAttribute : Attribute
	{
		/// <summary>
		/// Resources path of the asset, without extension.
		/// </summary>
		public string Path { get; private set; }

		/// <param name="pPath">Resources path of the asset, without extension.</param>
		public CAssetPathAttribute(string pPath)
		{
			Path = pPath;
		}
	}
}
