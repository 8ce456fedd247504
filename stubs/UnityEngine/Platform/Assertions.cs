// Stand-in for UnityEngine.Assertions: Assert logs failures (or throws AssertionException when raiseExceptions is set).
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
	/// <summary>Runtime checks, as in Unity: a failure is logged as an error unless raiseExceptions is true.</summary>
	public static partial class Assert
	{
		public static bool raiseExceptions { get; set; }

		private static void Fail(string pWhat, string pMessage)
		{
			string text = "Assertion failure. " + pWhat + (string.IsNullOrEmpty(pMessage) ? "" : "\n" + pMessage);
			if (raiseExceptions)
			{
				throw new AssertionException(text);
			}
			Debug.LogError(text);
		}

		public static void IsTrue(bool pCondition, string pMessage = null)
		{
			if (!pCondition)
			{
				Fail("Value was False", pMessage);
			}
		}

		public static void IsFalse(bool pCondition, string pMessage = null)
		{
			if (pCondition)
			{
				Fail("Value was True", pMessage);
			}
		}

		public static void IsNull(object pValue, string pMessage = null)
		{
			Object uo = pValue as Object;
			if (uo != null ? (bool)uo : pValue != null)
			{
				Fail("Value was not Null", pMessage);
			}
		}

		public static void IsNotNull(object pValue, string pMessage = null)
		{
			Object uo = pValue as Object;
			if (uo != null ? !uo : pValue == null)
			{
				Fail("Value was Null", pMessage);
			}
		}

		public static void AreEqual<T>(T pExpected, T pActual, string pMessage = null)
		{
			if (!EqualityComparer<T>.Default.Equals(pExpected, pActual))
			{
				Fail("Values are not equal.\nExpected: " + pExpected + " == " + pActual, pMessage);
			}
		}
	}

	/// <summary>Thrown by a failed Assert when raiseExceptions is set.</summary>
	public partial class AssertionException : Exception
	{
		public AssertionException(string pMessage) : base(pMessage)
		{
		}
	}
}
