// Stand-in for Unity's Instantiate machinery: deep copy of a GameObject hierarchy (or an asset) following Unity's serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Copies objects for Object.Instantiate. Game scripts are copied by Unity's rules (public and [SerializeField]
	/// fields of serializable types; the rest keep their initialisers); engine components copy every field not marked
	/// [NonSerialized]. Object references into the copied hierarchy are remapped to the clones.
	/// </summary>
	internal static class CCloner
	{
		private const int cMaxDepth = 10;
		private static readonly Assembly sEngineAssembly = typeof(Object).Assembly;

		internal static Object Instantiate(Object pOriginal, Transform pParent)
		{
			if (!pOriginal)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject srcRoot = pOriginal as GameObject;
			if (srcRoot == null && pOriginal is Component)
			{
				srcRoot = ((Component)pOriginal).mGameObject;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (srcRoot == null)
			{
				return CloneAsset(pOriginal, map);
			}
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(srcRoot, map, pairs);
			root.SetObjectName(srcRoot.name + "(Clone)");
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				CopyFields(pair.Key, pair.Value, map);
			}
			Transform rt = root.mTransform;
			Transform st = srcRoot.mTransform;
			if (pParent != null)
			{
				rt.mParent = pParent;
				pParent.mChildren.Add(rt);
			}
			if (pParent == null)
			{
				rt.position = st.position;
				rt.rotation = st.rotation;
			}
			if (pParent != null && pParent.mGameObject.mIsAsset)
			{
				foreach (GameObject go in GameObject.SubtreeOf(root))
				{
					go.mIsAsset = true;
				}
			}
			else
			{
				foreach (GameObject go in GameObject.SubtreeOf(root))
				{
					EngineHost.RegisterSceneObject(go);
				}
				EngineHost.RefreshSubtree(root);
			}
			return pOriginal is GameObject ? root : (Object)map[pOriginal];
		}

		private static GameObject CloneTree(GameObject pSource, Dictionary<object, object> pMap, List<KeyValuePair<Component, Component>> pPairs)
		{
			GameObject go = new GameObject(pSource.name, false, false, pSource.mTransform.GetType());
			go.mActiveSelf = pSource.mActiveSelf;
			go.tag = pSource.tag;
			go.layer = pSource.layer;
			go.hideFlags = pSource.hideFlags;
			pMap[pSource] = go;
			Transform st = pSource.mTransform;
			Transform dt = go.mTransform;
			dt.mLocalPosition = st.mLocalPosition;
			dt.mLocalRotation = st.mLocalRotation;
			dt.mLocalScale = st.mLocalScale;
			pMap[st] = dt;
			pPairs.Add(new KeyValuePair<Component, Component>(st, dt));
			for (int i = 1; i < pSource.mComponents.Count; i++)
			{
				Component c = pSource.mComponents[i];
				if (!c.IsAlive)
				{
					continue;
				}
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.mGameObject = go;
				go.mComponents.Add(nc);
				Behaviour b = c as Behaviour;
				if (b != null)
				{
					((Behaviour)nc).mEnabled = b.mEnabled;
				}
				pMap[c] = nc;
				pPairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (Transform child in st.mChildren)
			{
				if (!child.mGameObject.IsAlive)
				{
					continue;
				}
				GameObject cc = CloneTree(child.mGameObject, pMap, pPairs);
				cc.mTransform.mParent = dt;
				dt.mChildren.Add(cc.mTransform);
			}
			return go;
		}

		/// <summary>Copy of a non-GameObject asset (ScriptableObject, Texture, Material...): same type, fields copied, name + "(Clone)"; a ScriptableObject then gets Awake/OnEnable.</summary>
		private static Object CloneAsset(Object pOriginal, Dictionary<object, object> pMap)
		{
			Object clone = (Object)CreateObject(pOriginal.GetType());
			pMap[pOriginal] = clone;
			CopyFields(pOriginal, clone, pMap);
			clone.SetObjectName(pOriginal.name + "(Clone)");
			ScriptableObject so = clone as ScriptableObject;
			if (so != null)
			{
				so.SendLoadMessages();
			}
			return clone;
		}

		/// <summary>Makes an instance with its constructor when it has a parameterless one, else without (engine objects then get an identity).</summary>
		private static object CreateObject(Type pType)
		{
			if (pType.IsValueType || pType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				return Activator.CreateInstance(pType, true);
			}
			object o = RuntimeHelpers.GetUninitializedObject(pType);
			Object uo = o as Object;
			if (uo != null)
			{
				uo.InitIdentity();
			}
			return o;
		}

		/// <summary>Engine bookkeeping classes whose fields are never copied field by field.</summary>
		private static bool IsCoreType(Type pType)
		{
			return pType == typeof(Object) || pType == typeof(Component) || pType == typeof(Behaviour) || pType == typeof(MonoBehaviour)
				|| pType == typeof(Transform) || pType == typeof(GameObject) || pType == typeof(ScriptableObject) || pType == typeof(object);
		}

		/// <summary>Types of the engine stand-in and the plug-in stand-ins (copied field by field, all fields).</summary>
		internal static bool IsEngineType(Type pType)
		{
			Assembly a = pType.Assembly;
			return a == sEngineAssembly || a.GetName().Name == "Plugins";
		}

		private static void CopyFields(object pSource, object pTarget, Dictionary<object, object> pMap)
		{
			for (Type t = pSource.GetType(); t != null && !IsCoreType(t); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (IsNonSerialized(f))
					{
						continue;
					}
					if (engine)
					{
						f.SetValue(pTarget, CopyEngineValue(f.GetValue(pSource), pMap, 0));
					}
					else if (IsUnitySerialized(f))
					{
						f.SetValue(pTarget, CopyUnityValue(f.GetValue(pSource), f.FieldType, pMap, 0));
					}
				}
			}
		}

		/// <summary>True for fields marked [NonSerialized].</summary>
		internal static bool IsNonSerialized(FieldInfo pField)
		{
			return pField.IsDefined(typeof(NonSerializedAttribute), false);
		}

		/// <summary>Unity's rule for script fields: instance, not readonly, public or [SerializeField], of a serializable type.</summary>
		internal static bool IsUnitySerialized(FieldInfo pField)
		{
			if (pField.IsStatic || pField.IsInitOnly || pField.IsLiteral || IsNonSerialized(pField))
			{
				return false;
			}
			if (!pField.IsPublic && !pField.IsDefined(typeof(SerializeField), true))
			{
				return false;
			}
			return IsSerializableType(pField.FieldType, true);
		}

		internal static bool IsSerializableType(Type pType, bool pAllowCollection)
		{
			if (pType.IsPrimitive || pType.IsEnum || pType == typeof(string))
			{
				return true;
			}
			if (typeof(Object).IsAssignableFrom(pType))
			{
				return true;
			}
			if (pType.IsArray)
			{
				return pAllowCollection && pType.GetArrayRank() == 1 && IsSerializableType(pType.GetElementType(), false);
			}
			if (pType.IsGenericType && pType.GetGenericTypeDefinition() == typeof(List<>))
			{
				return pAllowCollection && IsSerializableType(pType.GetGenericArguments()[0], false);
			}
			if (pType.IsInterface || pType.IsAbstract || pType.IsPointer || typeof(Delegate).IsAssignableFrom(pType) || pType == typeof(object) || pType.IsGenericTypeDefinition)
			{
				return false;
			}
			if (IsEngineType(pType))
			{
				return true;
			}
			if (pType.Assembly == typeof(object).Assembly)
			{
				return false;
			}
			return pType.IsDefined(typeof(SerializableAttribute), false);
		}

		private static object CopyUnityValue(object pValue, Type pDeclared, Dictionary<object, object> pMap, int pDepth)
		{
			// A null value here stays null in the clone, unlike Unity, whose serializer has no
			// null for fields of plain [Serializable] classes, arrays or lists, so after
			// Instantiate such a field holds a new default instance or an empty collection.
			if (pValue == null)
			{
				return null;
			}
			Object uo = pValue as Object;
			if (uo != null)
			{
				object mapped;
				return pMap.TryGetValue(uo, out mapped) ? mapped : uo;
			}
			Type t = pValue.GetType();
			if (t.IsPrimitive || t.IsEnum || t == typeof(string))
			{
				return pValue;
			}
			if (t.IsArray)
			{
				Array src = (Array)pValue;
				Type elem = t.GetElementType();
				Array dst = Array.CreateInstance(elem, src.Length);
				for (int i = 0; i < src.Length; i++)
				{
					dst.SetValue(CopyUnityValue(src.GetValue(i), elem, pMap, pDepth + 1), i);
				}
				return dst;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)pValue;
				IList dst = (IList)Activator.CreateInstance(t);
				Type elem = t.GetGenericArguments()[0];
				foreach (object item in src)
				{
					dst.Add(CopyUnityValue(item, elem, pMap, pDepth + 1));
				}
				return dst;
			}
			if (IsEngineType(t))
			{
				return CopyEngineValue(pValue, pMap, pDepth);
			}
			if (pDepth >= cMaxDepth)
			{
				return t.IsValueType ? Activator.CreateInstance(t) : null;
			}
			object copy = CreateObject(t);
			for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
			{
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (IsUnitySerialized(f))
					{
						f.SetValue(copy, CopyUnityValue(f.GetValue(pValue), f.FieldType, pMap, pDepth + 1));
					}
				}
			}
			return copy;
		}

		private static object CopyEngineValue(object pValue, Dictionary<object, object> pMap, int pDepth)
		{
			if (pValue == null)
			{
				return null;
			}
			Object uo = pValue as Object;
			if (uo != null)
			{
				object mapped;
				return pMap.TryGetValue(uo, out mapped) ? mapped : uo;
			}
			Type t = pValue.GetType();
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || pDepth > 32)
			{
				return pValue;
			}
			Delegate d = pValue as Delegate;
			if (d != null)
			{
				return RemapDelegate(d, pMap);
			}
			if (t.IsValueType)
			{
				object boxed = pValue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum)
					{
						f.SetValue(boxed, CopyEngineValue(f.GetValue(pValue), pMap, pDepth + 1));
					}
				}
				return boxed;
			}
			object existing;
			if (pMap.TryGetValue(pValue, out existing))
			{
				return existing;
			}
			if (t.IsArray)
			{
				Array src = (Array)pValue;
				if (src.Rank != 1)
				{
					return src.Clone();
				}
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				pMap[pValue] = dst;
				for (int i = 0; i < src.Length; i++)
				{
					dst.SetValue(CopyEngineValue(src.GetValue(i), pMap, pDepth + 1), i);
				}
				return dst;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList dst = (IList)Activator.CreateInstance(t);
				pMap[pValue] = dst;
				foreach (object item in (IList)pValue)
				{
					dst.Add(CopyEngineValue(item, pMap, pDepth + 1));
				}
				return dst;
			}
			if (pValue is IDictionary && t.GetConstructor(Type.EmptyTypes) != null)
			{
				IDictionary dict = (IDictionary)Activator.CreateInstance(t);
				pMap[pValue] = dict;
				foreach (DictionaryEntry entry in (IDictionary)pValue)
				{
					dict[CopyEngineValue(entry.Key, pMap, pDepth + 1)] = CopyEngineValue(entry.Value, pMap, pDepth + 1);
				}
				return dict;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(HashSet<>))
			{
				object set = Activator.CreateInstance(t);
				pMap[pValue] = set;
				MethodInfo add = t.GetMethod("Add");
				foreach (object item in (IEnumerable)pValue)
				{
					add.Invoke(set, new[] { CopyEngineValue(item, pMap, pDepth + 1) });
				}
				return set;
			}
			if (!IsEngineType(t))
			{
				return pValue;
			}
			object copy = CreateObject(t);
			pMap[pValue] = copy;
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
			{
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsNonSerialized(f))
					{
						f.SetValue(copy, CopyEngineValue(f.GetValue(pValue), pMap, pDepth + 1));
					}
				}
			}
			return copy;
		}

		/// <summary>Points delegate targets that are copied objects at their clones.</summary>
		private static Delegate RemapDelegate(Delegate pDelegate, Dictionary<object, object> pMap)
		{
			Delegate result = null;
			foreach (Delegate single in pDelegate.GetInvocationList())
			{
				object mapped;
				Delegate part = single;
				if (single.Target != null && pMap.TryGetValue(single.Target, out mapped))
				{
					part = Delegate.CreateDelegate(single.GetType(), mapped, single.Method);
				}
				result = Delegate.Combine(result, part);
			}
			return result;
		}
	}
}
