// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass: there is no Java VM headless, so every call is logged and returns nothing.
using System;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// A Java object. Calls are logged as "AndroidJavaObject(class).Call(method, args)" and return default values
	/// (null objects); nothing is executed.
	/// </summary>
	public partial class AndroidJavaObject : IDisposable
	{
		private readonly string mDescription;

		/// <summary>For subclasses: sets the text used in log lines.</summary>
		protected AndroidJavaObject(string pDescription)
		{
			mDescription = pDescription;
		}

		private void LogCall(string pKind, string pMethodName, object[] pArgs)
		{
			StringBuilder line = new StringBuilder();
			line.Append(mDescription).Append('.').Append(pKind).Append('(').Append(pMethodName);
			if (pArgs != null)
			{
				foreach (object a in pArgs)
				{
					line.Append(", ").Append(a == null ? "null" : a.ToString());
				}
			}
			line.Append(')');
			Debug.Write("", line.ToString());
		}

		public TReturnType Call<TReturnType>(string pMethodName, params object[] pArgs)
		{
			LogCall("Call", pMethodName, pArgs);
			return default(TReturnType);
		}

		/// <summary>Logs the call; "exitGame" also asks the host to quit (EngineHost.QuitRequested).</summary>
		public void CallStatic(string pMethodName, params object[] pArgs)
		{
			LogCall("CallStatic", pMethodName, pArgs);
			if (pMethodName == "exitGame")
			{
				EngineHost.QuitRequested = true;
			}
		}

		public TFieldType GetStatic<TFieldType>(string pFieldName)
		{
			LogCall("GetStatic", pFieldName, null);
			return default(TFieldType);
		}

		public void Dispose()
		{
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>A Java class, for static calls: logged as "AndroidJavaClass(class).CallStatic(method, args)".</summary>
	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string pClassName) : base("AndroidJavaClass(" + pClassName + ")")
		{
		}
	}
}
