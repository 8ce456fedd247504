// Stand-in for UnityEngine.SystemInfo: the device's properties as a mid-range phone with 2 GB of graphics memory.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	/// <summary>Device properties reported to the game.</summary>
	public static partial class SystemInfo
	{
		/// <summary>Graphics memory in MB (above 1900, so the game picks its top quality defaults).</summary>
		public static int graphicsMemorySize
		{
			get { return 2048; }
		}

		/// <summary>A stable id for this machine (hex of a hash of the machine and user name).</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}
}
