using System.Collections.Generic;

using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// Integer 3D grid position: a block cell, a chunk origin (in blocks) or a chunk key (in chunks).
	/// Blocks are centred on integer coordinates, so a Vector3 converts to the cell it lies in by
	/// rounding each axis (a rotated offset of 0.99999 is cell 1). Public fields so JsonUtility and
	/// the inspector store it. Axes are Unity's: right = +x, up = +y, forward = +z.
	/// </summary>
	[System.Serializable]
	public struct CPosition3 : System.IEquatable<CPosition3>
	{
		public int x, y, z;

		public CPosition3(int x, int y, int z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// The cell a point lies in: each axis rounded to the nearest integer.
		/// </summary>
		public CPosition3(Vector3 pVector)
		{
			x = Mathf.RoundToInt(pVector.x);
			y = Mathf.RoundToInt(pVector.y);
			z = Mathf.RoundToInt(pVector.z);
		}

		/// <summary>
		/// With pRound each axis is rounded to the nearest integer, as the one-argument constructor
		/// does; without it each axis is truncated toward zero.
		/// </summary>
		public CPosition3(Vector3 pVector, bool pRound)
		{
			if (pRound)
			{
				x = Mathf.RoundToInt(pVector.x);
				y = Mathf.RoundToInt(pVector.y);
				z = Mathf.RoundToInt(pVector.z);
			}
			else
			{
				x = (int)pVector.x;
				y = (int)pVector.y;
				z = (int)pVector.z;
			}
		}

		#region Conversions
		public Vector3 ToVector3()
		{
			return new Vector3(x, y, z);
		}

		/// <summary>
		/// Drops the height: x stays x and z becomes the 2D y.
		/// </summary>
		public CPosition2 ToPosition2()
		{
			return new CPosition2(x, z);
		}

		/// <summary>
		/// Rounds each axis to the nearest cell.
		/// </summary>
		public static implicit operator CPosition3(Vector3 pVector)
		{
			return new CPosition3(pVector);
		}
		#endregion Conversions

		#region IEquatable implementation
		public override bool Equals(object other)
		{
			if (!(other is CPosition3))
			{
				return false;
			}

			return Equals((CPosition3)other);
		}

		public bool Equals(CPosition3 other)
		{
			return x == other.x && y == other.y && z == other.z;
		}

		/// <summary>
		/// Same hash as CPosition3Comparer.
		/// </summary>
		public override int GetHashCode()
		{
			return (((x * 397) ^ y) * 397) ^ z;
		}
		#endregion IEquatable implementation

		#region Operators
		public static bool operator ==(CPosition3 pos1, CPosition3 pos2)
		{
			return pos1.x == pos2.x && pos1.y == pos2.y && pos1.z == pos2.z;
		}

		public static bool operator !=(CPosition3 pos1, CPosition3 pos2)
		{
			return pos1.x != pos2.x || pos1.y != pos2.y || pos1.z != pos2.z;
		}

		public static CPosition3 operator +(CPosition3 pos1, CPosition3 pos2)
		{
			return new CPosition3(pos1.x + pos2.x, pos1.y + pos2.y, pos1.z + pos2.z);
		}

		public static CPosition3 operator -(CPosition3 pos1, CPosition3 pos2)
		{
			return new CPosition3(pos1.x - pos2.x, pos1.y - pos2.y, pos1.z - pos2.z);
		}

		public static CPosition3 operator *(CPosition3 pos, int val)
		{
			return new CPosition3(pos.x * val, pos.y * val, pos.z * val);
		}

		/// <summary>
		/// Integer division truncates toward zero, so (-3, 5, 0) / 2 is (-1, 2, 0).
		/// </summary>
		public static CPosition3 operator /(CPosition3 pos, int val)
		{
			return new CPosition3(pos.x / val, pos.y / val, pos.z / val);
		}

		/// <summary>
		/// The position rotated by the quaternion, rounded back to the grid.
		/// </summary>
		public static CPosition3 operator *(CPosition3 pos, Quaternion rotation)
		{
			return new CPosition3(rotation * pos.ToVector3());
		}
		#endregion Operators

		/// <summary>
		/// Euclidean distance between two grid positions.
		/// </summary>
		public static float Distance3D(CPosition3 pos1, CPosition3 pos2)
		{
			float dx = pos1.x - pos2.x;
			float dy = pos1.y - pos2.y;
			float dz = pos1.z - pos2.z;
			return Mathf.Sqrt(dx * dx + dy * dy + dz * dz);
		}

		public override string ToString()
		{
			return "[" + x + ", " + y + ", " + z + "]";
		}

		/// <summary>
		/// Changes this struct in place and returns a copy. On a readonly field or a temporary,
		/// only the returned value holds the sum.
		/// </summary>
		public CPosition3 Append(int x, int y, int z)
		{
			this.x = this.x + x;
			this.y = this.y + y;
			this.z = this.z + z;
			return this;
		}

		public readonly static CPosition3 zero = new CPosition3(0, 0, 0);
		public readonly static CPosition3 up = new CPosition3(0, 1, 0);
		public readonly static CPosition3 down = new CPosition3(0, -1, 0);
		public readonly static CPosition3 left = new CPosition3(-1, 0, 0);
		public readonly static CPosition3 right = new CPosition3(1, 0, 0);
		public readonly static CPosition3 forward = new CPosition3(0, 0, 1);
		public readonly static CPosition3 back = new CPosition3(0, 0, -1);
	}

	/// <summary>
	/// Uses the same equality and hash as CPosition3, so either can key the same collections.
	/// </summary>
	public struct CPosition3Comparer : IEqualityComparer<CPosition3>
	{
		public bool Equals(CPosition3 first, CPosition3 second)
		{
			return first.x == second.x && first.y == second.y && first.z == second.z;
		}

		public int GetHashCode(CPosition3 obj)
		{
			return (((obj.x * 397) ^ obj.y) * 397) ^ obj.z;
		}
	}
}
