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
		private static readonly Dictionary<int, object> s_Globals = new Dictionary<int, object>();
		private static readonly HashSet<string> s_GlobalKeywords = new HashSet<string>();
		private static bool s_ResetHooked;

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

		public void SetColor(string name, Color value) { m_Colors[name] = value; }

		/// <summary>
		/// The colour set under that name (white when never set, as the default of "_Color").
		/// </summary>
		public Color GetColor(string name) { return m_Colors.TryGetValue(name, out Color c) ? c : new Color(1, 1, 1, 1); }

		public void SetFloat(string name, float value) { m_Floats[name] = value; }

		public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
		public Texture GetTexture(string name) { return m_Textures.TryGetValue(name, out Texture t) ? t : null; }

		public void SetTextureOffset(string name, Vector2 value) { m_Offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) { return m_Offsets.TryGetValue(name, out Vector2 v) ? v : new Vector2(0, 0); }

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
