// Stand-in for UnityEngine.TextAsset: a text or binary file loaded as an asset.
using System.Text;

namespace UnityEngine
{
	/// <summary>File content as an asset: text (UTF-8) and raw bytes.</summary>
	public partial class TextAsset : Object
	{
		private readonly byte[] mBytes;

		/// <summary>An asset holding the given bytes (as Resources.Load makes it from a file).</summary>
		internal TextAsset(byte[] pBytes, string pName)
		{
			mBytes = pBytes ?? new byte[0];
			name = pName;
		}

		/// <summary>The content decoded as UTF-8 (a byte-order mark is dropped).</summary>
		public string text
		{
			get
			{
				int start = mBytes.Length >= 3 && mBytes[0] == 0xEF && mBytes[1] == 0xBB && mBytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(mBytes, start, mBytes.Length - start);
			}
		}

		/// <summary>The raw content.</summary>
		public byte[] bytes
		{
			get { return mBytes; }
		}

		public override string ToString()
		{
			return text;
		}
	}
}
