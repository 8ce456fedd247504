// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredString: keeps the plain value it is given
// (no in-memory encryption); converts to and from string.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>A string wrapper that round-trips its value.</summary>
	public sealed partial class ObscuredString : IEquatable<ObscuredString>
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

		/// <summary>Equal values compare equal.</summary>
		public static bool operator ==(ObscuredString a, ObscuredString b)
		{
			if (ReferenceEquals(a, b))
			{
				return true;
			}
			if (a is null || b is null)
			{
				return false;
			}
			return a.mValue == b.mValue;
		}

		/// <summary>Different values compare unequal.</summary>
		public static bool operator !=(ObscuredString a, ObscuredString b)
		{
			return !(a == b);
		}

		/// <summary>The wrapped string.</summary>
		public override string ToString()
		{
			return mValue;
		}

		/// <summary>True for an ObscuredString with the same value.</summary>
		public override bool Equals(object obj)
		{
			return Equals(obj as ObscuredString);
		}

		/// <summary>True when other holds the same value.</summary>
		public bool Equals(ObscuredString other)
		{
			return !(other is null) && mValue == other.mValue;
		}

		/// <summary>Hash of the wrapped string.</summary>
		public override int GetHashCode()
		{
			return mValue.GetHashCode();
		}
	}
}
