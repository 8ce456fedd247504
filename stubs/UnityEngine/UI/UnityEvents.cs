// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>): runtime
// listeners as in Unity, plus "persistent" listeners (a target object and a method name, as a scene
// or prefab stores them) that the headless host adds with AddPersistentListener.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	/// <summary>A parameterless callback, as UI events call it.</summary>
	public delegate void UnityAction();

	/// <summary>A callback with one argument, as UI value events call it.</summary>
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>How a persistent call passes its argument (Unity's PersistentListenerMode).</summary>
	public enum PersistentListenerMode
	{
		EventDefined,
		Void,
		Object,
		Int,
		Float,
		String,
		Bool
	}

	/// <summary>
	/// One persistent call: a target object, a method name and, for the constant modes, the
	/// argument. Serializable so that Instantiate copies it with the widget and remaps the target
	/// into the clone.
	/// </summary>
	[Serializable]
	internal partial class PersistentCall
	{
		[SerializeField] internal Object m_Target;
		[SerializeField] internal string m_MethodName;
		[SerializeField] internal PersistentListenerMode m_Mode;
		[SerializeField] internal Object m_ObjectArgument;
		[SerializeField] internal int m_IntArgument;
		[SerializeField] internal float m_FloatArgument;
		[SerializeField] internal string m_StringArgument;
		[SerializeField] internal bool m_BoolArgument;

		/// <summary>The constant argument of this call, boxed (null for EventDefined and Void).</summary>
		internal object ConstantArgument
		{
			get
			{
				switch (m_Mode)
				{
					case PersistentListenerMode.Object: return m_ObjectArgument;
					case PersistentListenerMode.Int: return m_IntArgument;
					case PersistentListenerMode.Float: return m_FloatArgument;
					case PersistentListenerMode.String: return m_StringArgument;
					case PersistentListenerMode.Bool: return m_BoolArgument;
					default: return null;
				}
			}
		}
	}

	/// <summary>
	/// Base of every UnityEvent: persistent calls (serialized) run first, then runtime listeners
	/// (not serialized, so a clone made by Instantiate has none). A call whose target object has
	/// been destroyed is skipped.
	/// </summary>
	[Serializable]
	public abstract partial class UnityEventBase
	{
		[SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		[NonSerialized] private List<Delegate> mRuntimeCalls = new List<Delegate>();

		/// <summary>The argument types the event passes to EventDefined listeners.</summary>
		protected abstract Type[] ArgumentTypes { get; }

		/// <summary>
		/// Stand-in extension (Unity's editor does this when a scene is authored): binds the method
		/// pMethodName of pTarget as a persistent listener. Without pArgument the method takes the
		/// event's own arguments, or none; with pArgument (Object, int, float, string or bool) the
		/// method takes that one constant, as a button bound to <c>OnScrollButtonClick(true)</c>.
		/// The method is looked up (public or not) when the event is invoked.
		/// </summary>
		public void AddPersistentListener(Object pTarget, string pMethodName, object pArgument = null)
		{
			if (pTarget == null)
			{
				throw new ArgumentNullException(nameof(pTarget));
			}
			PersistentCall call = new PersistentCall { m_Target = pTarget, m_MethodName = pMethodName };
			if (pArgument == null)
			{
				call.m_Mode = FindMethod(pTarget.GetType(), pMethodName, ArgumentTypes) != null
					? PersistentListenerMode.EventDefined : PersistentListenerMode.Void;
			}
			else if (pArgument is Object)
			{
				call.m_Mode = PersistentListenerMode.Object;
				call.m_ObjectArgument = (Object)pArgument;
			}
			else if (pArgument is int)
			{
				call.m_Mode = PersistentListenerMode.Int;
				call.m_IntArgument = (int)pArgument;
			}
			else if (pArgument is float)
			{
				call.m_Mode = PersistentListenerMode.Float;
				call.m_FloatArgument = (float)pArgument;
			}
			else if (pArgument is string)
			{
				call.m_Mode = PersistentListenerMode.String;
				call.m_StringArgument = (string)pArgument;
			}
			else if (pArgument is bool)
			{
				call.m_Mode = PersistentListenerMode.Bool;
				call.m_BoolArgument = (bool)pArgument;
			}
			else
			{
				throw new ArgumentException("A persistent argument must be an Object, int, float, string or bool.", nameof(pArgument));
			}
			if (ResolveMethod(call) == null)
			{
				throw new ArgumentException("No method " + pTarget.GetType().Name + "." + pMethodName + " fits this event.", nameof(pMethodName));
			}
			Calls().Add(call);
		}

		/// <summary>
		/// Calls the persistent listeners with pArgs (EventDefined) or their constant, then the
		/// runtime listeners through pInvokeRuntime. Listeners added or removed during the call take
		/// effect from the next Invoke.
		/// </summary>
		protected void InvokeAll(object[] pArgs, Action<Delegate> pInvokeRuntime)
		{
			foreach (PersistentCall call in Calls().ToArray())
			{
				if (call.m_Target == null)
				{
					continue;
				}
				MethodInfo method = ResolveMethod(call);
				if (method == null)
				{
					continue;
				}
				object[] args;
				switch (call.m_Mode)
				{
					case PersistentListenerMode.EventDefined:
						args = pArgs;
						break;
					case PersistentListenerMode.Void:
						args = new object[0];
						break;
					default:
						args = new object[] { call.ConstantArgument };
						break;
				}
				try
				{
					method.Invoke(call.m_Target, args);
				}
				catch (TargetInvocationException e) when (e.InnerException != null)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
			foreach (Delegate call in Runtime().ToArray())
			{
				// Unity skips a listener whose target is a destroyed UnityEngine.Object.
				Object target = call.Target as Object;
				if (call.Target is Object && target == null)
				{
					continue;
				}
				pInvokeRuntime(call);
			}
		}

		private List<PersistentCall> Calls()
		{
			if (m_PersistentCalls == null)
			{
				m_PersistentCalls = new List<PersistentCall>();
			}
			return m_PersistentCalls;
		}

		private List<Delegate> Runtime()
		{
			if (mRuntimeCalls == null)
			{
				mRuntimeCalls = new List<Delegate>();
			}
			return mRuntimeCalls;
		}

		private MethodInfo ResolveMethod(PersistentCall pCall)
		{
			Type[] types;
			switch (pCall.m_Mode)
			{
				case PersistentListenerMode.EventDefined: types = ArgumentTypes; break;
				case PersistentListenerMode.Void: types = Type.EmptyTypes; break;
				case PersistentListenerMode.Object:
					types = new[] { pCall.m_ObjectArgument != null ? pCall.m_ObjectArgument.GetType() : typeof(Object) };
					break;
				case PersistentListenerMode.Int: types = new[] { typeof(int) }; break;
				case PersistentListenerMode.Float: types = new[] { typeof(float) }; break;
				case PersistentListenerMode.String: types = new[] { typeof(string) }; break;
				default: types = new[] { typeof(bool) }; break;
			}
			return FindMethod(pCall.m_Target.GetType(), pCall.m_MethodName, types);
		}

		/// <summary>An instance method named pName whose parameters accept pTypes, searched up the hierarchy.</summary>
		private static MethodInfo FindMethod(Type pType, string pName, Type[] pTypes)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type type = pType; type != null; type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(flags))
				{
					if (method.Name != pName)
					{
						continue;
					}
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length != pTypes.Length)
					{
						continue;
					}
					bool fits = true;
					for (int i = 0; i < parameters.Length; i++)
					{
						if (!parameters[i].ParameterType.IsAssignableFrom(pTypes[i]))
						{
							fits = false;
							break;
						}
					}
					if (fits)
					{
						return method;
					}
				}
			}
			return null;
		}
	}

	/// <summary>A UI event without arguments (Button.onClick).</summary>
	[Serializable]
	public partial class UnityEvent : UnityEventBase
	{
		protected override Type[] ArgumentTypes
		{
			get { return Type.EmptyTypes; }
		}

		/// <summary>Calls every listener: persistent ones first, then runtime ones.</summary>
		public void Invoke()
		{
			InvokeAll(new object[0], d => ((UnityAction)d)());
		}
	}

	/// <summary>A UI event with one argument (Toggle, Slider, Scrollbar, InputField events).</summary>
	[Serializable]
	public partial class UnityEvent<T0> : UnityEventBase
	{
		protected override Type[] ArgumentTypes
		{
			get { return new[] { typeof(T0) }; }
		}

		/// <summary>Calls every listener with pArg0: persistent ones first, then runtime ones.</summary>
		public void Invoke(T0 pArg0)
		{
			InvokeAll(new object[] { pArg0 }, d => ((UnityAction<T0>)d)(pArg0));
		}
	}
}
