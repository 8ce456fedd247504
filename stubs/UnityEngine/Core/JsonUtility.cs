// Stand-in for UnityEngine.JsonUtility on Newtonsoft.Json with Unity's field rules.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	/// <summary>
	/// JSON as Unity writes it: public fields and [SerializeField] non-public fields of serializable types
	/// ([Serializable] classes/structs, List&lt;T&gt; and arrays, primitives, strings, enums as numbers); no
	/// properties, no dictionaries, no Object references. Keys missing from the text keep the field initialisers.
	/// </summary>
	public static partial class JsonUtility
	{
		private static readonly JsonSerializerSettings sSettings = new JsonSerializerSettings
		{
			ContractResolver = new CUnityContractResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			MissingMemberHandling = MissingMemberHandling.Ignore,
			NullValueHandling = NullValueHandling.Include,
			TypeNameHandling = TypeNameHandling.None,
			DateParseHandling = DateParseHandling.None,
			FloatParseHandling = FloatParseHandling.Double,
			Culture = CultureInfo.InvariantCulture
		};

		public static string ToJson(object pObj)
		{
			return ToJson(pObj, false);
		}

		/// <summary>The object's serializable fields as JSON ("" for null); pretty print indents by 4 spaces.</summary>
		public static string ToJson(object pObj, bool pPrettyPrint)
		{
			if (pObj == null)
			{
				return "";
			}
			JsonSerializer serializer = JsonSerializer.Create(sSettings);
			StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
			using (JsonTextWriter writer = new JsonTextWriter(text))
			{
				writer.Formatting = pPrettyPrint ? Formatting.Indented : Formatting.None;
				writer.Indentation = 4;
				serializer.Serialize(writer, pObj, pObj.GetType());
			}
			return text.ToString();
		}

		public static T FromJson<T>(string pJson)
		{
			return (T)FromJson(pJson, typeof(T));
		}

		/// <summary>A new object of the type filled from the JSON (null/default for empty text).</summary>
		public static object FromJson(string pJson, Type pType)
		{
			if (string.IsNullOrEmpty(pJson))
			{
				return pType.IsValueType ? Activator.CreateInstance(pType) : null;
			}
			if (typeof(Object).IsAssignableFrom(pType))
			{
				throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + pType.Name + ".'");
			}
			try
			{
				return JsonConvert.DeserializeObject(pJson, pType, sSettings);
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message, e);
			}
		}

		/// <summary>Overwrites the object's fields that the JSON names; others keep their values.</summary>
		public static void FromJsonOverwrite(string pJson, object pObjectToOverwrite)
		{
			if (pObjectToOverwrite == null)
			{
				throw new ArgumentNullException("objectToOverwrite");
			}
			if (string.IsNullOrEmpty(pJson))
			{
				return;
			}
			try
			{
				JsonConvert.PopulateObject(pJson, pObjectToOverwrite, sSettings);
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message, e);
			}
		}

		/// <summary>Contracts following Unity's serializer: fields only, chosen by CCloner's rules.</summary>
		private sealed class CUnityContractResolver : DefaultContractResolver
		{
			protected override JsonContract CreateContract(Type pObjectType)
			{
				if (pObjectType.IsPrimitive || pObjectType.IsEnum || pObjectType == typeof(string) || pObjectType == typeof(decimal)
					|| pObjectType.IsArray || (pObjectType.IsGenericType && pObjectType.GetGenericTypeDefinition() == typeof(List<>))
					|| Nullable.GetUnderlyingType(pObjectType) != null || pObjectType == typeof(object))
				{
					return base.CreateContract(pObjectType);
				}
				JsonObjectContract contract = CreateObjectContract(pObjectType);
				if (!pObjectType.IsValueType && pObjectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				{
					contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(pObjectType);
				}
				else if (!pObjectType.IsValueType)
				{
					contract.DefaultCreator = () => Activator.CreateInstance(pObjectType, true);
				}
				contract.DefaultCreatorNonPublic = false;
				return contract;
			}

			protected override IList<JsonProperty> CreateProperties(Type pType, MemberSerialization pMemberSerialization)
			{
				List<Type> chain = new List<Type>();
				for (Type t = pType; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				{
					chain.Insert(0, t);
				}
				List<JsonProperty> result = new List<JsonProperty>();
				foreach (Type t in chain)
				{
					bool engine = CCloner.IsEngineType(t);
					if (engine && typeof(Object).IsAssignableFrom(t))
					{
						continue;
					}
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						// Fields typed as an engine Object are left out of the JSON in this stub,
						// whereas Unity's JsonUtility writes such a reference as an object holding
						// its instanceID.
						if (!CCloner.IsUnitySerialized(f) || typeof(Object).IsAssignableFrom(f.FieldType))
						{
							continue;
						}
						JsonProperty p = CreateProperty(f, pMemberSerialization);
						p.PropertyName = f.Name;
						p.Readable = true;
						p.Writable = true;
						p.Ignored = false;
						p.ShouldSerialize = null;
						p.ValueProvider = new CDefaultingValueProvider(p.ValueProvider, f.FieldType, t);
						result.Add(p);
					}
				}
				return result;
			}
		}

		/// <summary>Writes nulls the way Unity does: "" for strings, [] for lists/arrays, a default object for serializable classes.</summary>
		private sealed class CDefaultingValueProvider : IValueProvider
		{
			private readonly IValueProvider mInner;
			private readonly Type mType;
			private readonly Type mOwner;

			public CDefaultingValueProvider(IValueProvider pInner, Type pType, Type pOwner)
			{
				mInner = pInner;
				mType = pType;
				mOwner = pOwner;
			}

			public void SetValue(object pTarget, object pValue)
			{
				mInner.SetValue(pTarget, pValue);
			}

			public object GetValue(object pTarget)
			{
				object value = mInner.GetValue(pTarget);
				if (value != null)
				{
					return value;
				}
				if (mType == typeof(string))
				{
					return "";
				}
				if (mType.IsArray)
				{
					return Array.CreateInstance(mType.GetElementType(), 0);
				}
				if (mType.IsGenericType && mType.GetGenericTypeDefinition() == typeof(List<>))
				{
					return Activator.CreateInstance(mType);
				}
				// A class field whose type is the class that declares it stays null here, whereas
				// Unity creates nested default instances until its serialization depth limit is
				// reached.
				if (mType.IsClass && mType != mOwner && !mType.IsAbstract && mType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				{
					return Activator.CreateInstance(mType, true);
				}
				return null;
			}
		}
	}
}
