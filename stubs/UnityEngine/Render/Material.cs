// Stand-in for UnityEngine.Material and Shader: named properties (colours, floats, textures,
// offsets, keywords) kept as state; nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A shader, known by name only. Also holds global shader properties.
	/// </summary>
	public partial class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		private static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();
		private static readonly List<string> s_PropertyNames = new List<string>();
		private static readonly Dictionary<int, object> s_Globals = new Dictionary<int, object>();
		private static readonly HashSet<string> s_GlobalKeywords = new HashSet<string>();
		private static bool s_ResetHooked;

		[SerializeField] private int m_MaximumLOD = -1;

		/// <summary>
		/// The shader of that name (made on first request, since no shader assets exist headless).
		/// </summary>
		public static Shader Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			lock (s_Shaders)
			{
				HookReset();
				if (!s_Shaders.TryGetValue(name, out Shader shader) || shader == null)
				{
					shader = new Shader();
					shader.name = name;
					s_Shaders[name] = shader;
				}
				return shader;
			}
		}

		/// <summary>
		/// A stable id per property name.
		/// </summary>
		public static int PropertyToID(string name)
		{
			lock (s_PropertyIds)
			{
				if (!s_PropertyIds.TryGetValue(name ?? "", out int id))
				{
					id = s_PropertyNames.Count;
					s_PropertyNames.Add(name ?? "");
					s_PropertyIds[name ?? ""] = id;
				}
				return id;
			}
		}

		internal static string PropertyName(int pId)
		{
			lock (s_PropertyIds)
			{
				return pId >= 0 && pId < s_PropertyNames.Count ? s_PropertyNames[pId] : "#" + pId;
			}
		}

		public bool isSupported
		{
			get { return true; }
		}

		public int maximumLOD
		{
			get { return m_MaximumLOD; }
			set { m_MaximumLOD = value; }
		}

		public static void SetGlobalFloat(string name, float value) { SetGlobal(name, value); }
		public static void SetGlobalInt(string name, int value) { SetGlobal(name, (float)value); }
		public static void SetGlobalColor(string name, Color value) { SetGlobal(name, value); }
		public static void SetGlobalVector(string name, Vector4 value) { SetGlobal(name, value); }
		public static void SetGlobalTexture(string name, Texture value) { SetGlobal(name, value); }
		public static float GetGlobalFloat(string name) { return GetGlobal(name) is float f ? f : 0f; }
		public static int GetGlobalInt(string name) { return GetGlobal(name) is float f ? (int)f : 0; }
		public static Color GetGlobalColor(string name) { return GetGlobal(name) is Color c ? c : new Color(0, 0, 0, 0); }
		public static Vector4 GetGlobalVector(string name) { return GetGlobal(name) is Vector4 v ? v : new Vector4(0, 0, 0, 0); }
		public static Texture GetGlobalTexture(string name) { return GetGlobal(name) as Texture; }

		public static void EnableKeyword(string keyword)
		{
			lock (s_GlobalKeywords)
			{
				HookReset();
				s_GlobalKeywords.Add(keyword);
			}
		}

		public static void DisableKeyword(string keyword)
		{
			lock (s_GlobalKeywords)
			{
				s_GlobalKeywords.Remove(keyword);
			}
		}

		public static bool IsKeywordEnabled(string keyword)
		{
			lock (s_GlobalKeywords)
			{
				return s_GlobalKeywords.Contains(keyword);
			}
		}

		private static void SetGlobal(string pName, object pValue)
		{
			int id = PropertyToID(pName);
			lock (s_Globals)
			{
				HookReset();
				s_Globals[id] = pValue;
			}
		}

		private static object GetGlobal(string pName)
		{
			int id = PropertyToID(pName);
			lock (s_Globals)
			{
				return s_Globals.TryGetValue(id, out object value) ? value : null;
			}
		}

		private static void HookReset()
		{
			if (s_ResetHooked)
			{
				return;
			}
			s_ResetHooked = true;
			EngineHost.Resetting += () =>
			{
				lock (s_Shaders)
				{
					s_Shaders.Clear();
				}
				lock (s_Globals)
				{
					s_Globals.Clear();
				}
				lock (s_GlobalKeywords)
				{
					s_GlobalKeywords.Clear();
				}
			};
		}
	}

	/// <summary>
	/// A material: a shader and named property values.
	/// </summary>
	public partial class Material : Object
	{
		private const string c_MainTex = "_MainTex";
		private const string c_Color = "_Color";

		[SerializeField] private Shader m_Shader;
		[SerializeField] private int m_RenderQueue = -1;
		private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		private Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
		private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		private Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
		private HashSet<string> m_Keywords = new HashSet<string>();

		public Material(Shader shader)
		{
			m_Shader = shader;
			name = "";
		}

		/// <summary>
		/// A copy of another material (shader, properties, keywords).
		/// </summary>
		public Material(Material source)
		{
			name = source.name;
			CopyFrom(source);
		}

		public Shader shader
		{
			get { return m_Shader; }
			set { m_Shader = value; }
		}

		/// <summary>
		/// Render queue (-1 = the shader's, reported as 2000).
		/// </summary>
		public int renderQueue
		{
			get { return m_RenderQueue < 0 ? 2000 : m_RenderQueue; }
			set { m_RenderQueue = value; }
		}

		/// <summary>
		/// "_Color" (white when never set).
		/// </summary>
		public Color color
		{
			get { return GetColor(c_Color); }
			set { SetColor(c_Color, value); }
		}

		/// <summary>
		/// "_MainTex".
		/// </summary>
		public Texture mainTexture
		{
			get { return GetTexture(c_MainTex); }
			set { SetTexture(c_MainTex, value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset(c_MainTex); }
			set { SetTextureOffset(c_MainTex, value); }
		}

		public Vector2 mainTextureScale
		{
			get { return GetTextureScale(c_MainTex); }
			set { SetTextureScale(c_MainTex, value); }
		}

		public string[] shaderKeywords
		{
			get { return new List<string>(m_Keywords).ToArray(); }
			set { m_Keywords = new HashSet<string>(value ?? new string[0]); }
		}

		public void SetColor(string name, Color value) { m_Colors[name] = value; }
		public void SetColor(int nameID, Color value) { SetColor(Shader.PropertyName(nameID), value); }

		/// <summary>
		/// The colour set under that name (white when never set, as the default of "_Color").
		/// </summary>
		public Color GetColor(string name) { return m_Colors.TryGetValue(name, out Color c) ? c : new Color(1, 1, 1, 1); }
		public Color GetColor(int nameID) { return GetColor(Shader.PropertyName(nameID)); }

		public void SetFloat(string name, float value) { m_Floats[name] = value; }
		public void SetFloat(int nameID, float value) { SetFloat(Shader.PropertyName(nameID), value); }
		public float GetFloat(string name) { return m_Floats.TryGetValue(name, out float f) ? f : 0f; }
		public float GetFloat(int nameID) { return GetFloat(Shader.PropertyName(nameID)); }

		public void SetInt(string name, int value) { m_Floats[name] = value; }
		public void SetInt(int nameID, int value) { SetInt(Shader.PropertyName(nameID), value); }
		public int GetInt(string name) { return (int)GetFloat(name); }
		public int GetInt(int nameID) { return GetInt(Shader.PropertyName(nameID)); }

		public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; }
		public void SetVector(int nameID, Vector4 value) { SetVector(Shader.PropertyName(nameID), value); }
		public Vector4 GetVector(string name) { return m_Vectors.TryGetValue(name, out Vector4 v) ? v : new Vector4(0, 0, 0, 0); }
		public Vector4 GetVector(int nameID) { return GetVector(Shader.PropertyName(nameID)); }

		public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
		public void SetTexture(int nameID, Texture value) { SetTexture(Shader.PropertyName(nameID), value); }
		public Texture GetTexture(string name) { return m_Textures.TryGetValue(name, out Texture t) ? t : null; }
		public Texture GetTexture(int nameID) { return GetTexture(Shader.PropertyName(nameID)); }

		public void SetTextureOffset(string name, Vector2 value) { m_Offsets[name] = value; }
		public void SetTextureOffset(int nameID, Vector2 value) { SetTextureOffset(Shader.PropertyName(nameID), value); }
		public Vector2 GetTextureOffset(string name) { return m_Offsets.TryGetValue(name, out Vector2 v) ? v : new Vector2(0, 0); }
		public Vector2 GetTextureOffset(int nameID) { return GetTextureOffset(Shader.PropertyName(nameID)); }

		public void SetTextureScale(string name, Vector2 value) { m_Scales[name] = value; }
		public void SetTextureScale(int nameID, Vector2 value) { SetTextureScale(Shader.PropertyName(nameID), value); }
		public Vector2 GetTextureScale(string name) { return m_Scales.TryGetValue(name, out Vector2 v) ? v : new Vector2(1, 1); }
		public Vector2 GetTextureScale(int nameID) { return GetTextureScale(Shader.PropertyName(nameID)); }

		/// <summary>
		/// True for a property that was set, and for the usual built-ins "_Color" and "_MainTex".
		/// </summary>
		public bool HasProperty(string name)
		{
			return name == c_Color || name == c_MainTex || m_Colors.ContainsKey(name) || m_Floats.ContainsKey(name)
				|| m_Vectors.ContainsKey(name) || m_Textures.ContainsKey(name);
		}

		public bool HasProperty(int nameID)
		{
			return HasProperty(Shader.PropertyName(nameID));
		}

		public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }

		/// <summary>
		/// Copies the shader, properties and keywords of another material.
		/// </summary>
		public void CopyPropertiesFromMaterial(Material mat)
		{
			CopyFrom(mat);
		}

		/// <summary>
		/// Blends colours and floats present in both materials.
		/// </summary>
		public void Lerp(Material start, Material end, float t)
		{
			float k = CPhysicsMath.Clamp01(t);
			foreach (var pair in start.m_Colors)
			{
				if (end.m_Colors.TryGetValue(pair.Key, out Color to))
				{
					Color from = pair.Value;
					m_Colors[pair.Key] = new Color(from.r + (to.r - from.r) * k, from.g + (to.g - from.g) * k, from.b + (to.b - from.b) * k,
						from.a + (to.a - from.a) * k);
				}
			}
			foreach (var pair in start.m_Floats)
			{
				if (end.m_Floats.TryGetValue(pair.Key, out float to))
				{
					m_Floats[pair.Key] = pair.Value + (to - pair.Value) * k;
				}
			}
		}

		private void CopyFrom(Material pSource)
		{
			m_Shader = pSource.m_Shader;
			m_RenderQueue = pSource.m_RenderQueue;
			m_Colors = new Dictionary<string, Color>(pSource.m_Colors);
			m_Floats = new Dictionary<string, float>(pSource.m_Floats);
			m_Vectors = new Dictionary<string, Vector4>(pSource.m_Vectors);
			m_Textures = new Dictionary<string, Texture>(pSource.m_Textures);
			m_Offsets = new Dictionary<string, Vector2>(pSource.m_Offsets);
			m_Scales = new Dictionary<string, Vector2>(pSource.m_Scales);
			m_Keywords = new HashSet<string>(pSource.m_Keywords);
		}
	}
}
