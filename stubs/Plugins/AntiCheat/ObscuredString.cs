// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredString: keeps the plain value it is given
// (no in-memory encryption); converts to and from string.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>A string wrapper that round-trips its value.</summary>
	public sealed partial class ObscuredString
	{
		private readonly string mValue;

		private ObscuredString(string pValue)
		{
			mValue = pValue;
		}

		/// <summary>Wraps a string (null stays null).</summary>
		public static implicit operator ObscuredString(string value)
		{
			return value == null ? null : new ObscuredString(value);
		}

		/// <summary>The wrapped string (null for null).</summary>
		public static implicit operator string(ObscuredString value)
		{
			return value == null ? null : value.mValue;
		}

		/// <summary>The wrapped string.</summary>
		public override string ToString()
		{
			return mValue;
		}
	}
}
