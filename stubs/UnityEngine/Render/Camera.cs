// Stand-in for UnityEngine.Camera: a perspective (or orthographic)
// projection from the transform pose and Screen size, for picking rays and visibility tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A camera: projection settings and the conversions between world, viewport and screen.
	/// The camera looks along its transform's forward (+Z) with +Y up; scale is ignored.
	/// </summary>
	public partial class Camera : Behaviour
	{
		private static readonly List<Camera> s_Live = new List<Camera>();
		private static bool s_ResetHooked;

		[SerializeField] private float m_FieldOfView = 60f;
		[SerializeField] private float m_NearClipPlane = 0.3f;
		[SerializeField] private float m_FarClipPlane = 1000f;
		[SerializeField] private float m_Aspect = -1f;
		[SerializeField] private bool m_Orthographic;
		[SerializeField] private float m_OrthographicSize = 5f;
		[SerializeField] private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

		/// <summary>
		/// The first live camera tagged "MainCamera", or null.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera camera in s_Live)
				{
					if (camera != null && camera.CompareTag("MainCamera"))
					{
						return camera;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Vertical field of view in degrees.
		/// </summary>
		public float fieldOfView
		{
			get { return m_FieldOfView; }
			set { m_FieldOfView = Math.Max(1e-5f, Math.Min(179f, value)); }
		}

		public float farClipPlane
		{
			get { return m_FarClipPlane; }
			set { m_FarClipPlane = value; }
		}

		/// <summary>
		/// Width / height; follows the pixel size until set (ResetAspect goes back to that).
		/// </summary>
		public float aspect
		{
			get { return m_Aspect > 0 ? m_Aspect : pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; }
		}

		/// <summary>
		/// Viewport rectangle in pixels.
		/// </summary>
		public Rect pixelRect
		{
			get
			{
				return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height);
			}
		}

		public int pixelWidth
		{
			get { return Math.Max(1, (int)Math.Round(m_Rect.width * Screen.width)); }
		}

		public int pixelHeight
		{
			get { return Math.Max(1, (int)Math.Round(m_Rect.height * Screen.height)); }
		}

		// ---- Conversions ----

		/// <summary>
		/// A ray from the near plane through a screen point (pixels, origin bottom-left).
		/// </summary>
		public Ray ScreenPointToRay(Vector3 pos)
		{
			return ViewportPointToRay(ScreenToViewportPoint(pos));
		}

		/// <summary>
		/// A ray from the near plane through a viewport point (0..1).
		/// </summary>
		public Ray ViewportPointToRay(Vector3 pos)
		{
			Transform t = transform;
			Vector3 position = t.position;
			Quaternion rotation = t.rotation;
			if (m_Orthographic)
			{
				float halfHeight = m_OrthographicSize;
				float halfWidth = halfHeight * aspect;
				Vector3 local = new Vector3((2f * pos.x - 1f) * halfWidth, (2f * pos.y - 1f) * halfHeight, m_NearClipPlane);
				return new Ray(CPhysicsMath.Add(position, CPhysicsMath.Rotate(rotation, local)),
					CPhysicsMath.Rotate(rotation, new Vector3(0, 0, 1)));
			}
			float tanHalf = (float)Math.Tan(m_FieldOfView * 0.5 * Math.PI / 180.0);
			Vector3 dir = new Vector3((2f * pos.x - 1f) * tanHalf * aspect, (2f * pos.y - 1f) * tanHalf, 1f);
			Vector3 origin = CPhysicsMath.Add(position, CPhysicsMath.Rotate(rotation, CPhysicsMath.Scale(dir, m_NearClipPlane)));
			return new Ray(origin, CPhysicsMath.Rotate(rotation, dir));
		}

		/// <summary>
		/// World point to viewport (x, y in 0..1 on screen; z = distance in front of the camera,
		/// negative behind it).
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = CPhysicsMath.InverseRotate(t.rotation, CPhysicsMath.Sub(position, t.position));
			if (m_Orthographic)
			{
				float halfHeight = m_OrthographicSize;
				float halfWidth = halfHeight * aspect;
				return new Vector3(local.x / halfWidth * 0.5f + 0.5f, local.y / halfHeight * 0.5f + 0.5f, local.z);
			}
			float tanHalf = (float)Math.Tan(m_FieldOfView * 0.5 * Math.PI / 180.0);
			float w = Math.Abs(local.z) < 1e-7f ? (local.z < 0 ? -1e-7f : 1e-7f) : local.z;
			float x = local.x / (w * tanHalf * aspect);
			float y = local.y / (w * tanHalf);
			return new Vector3(x * 0.5f + 0.5f, y * 0.5f + 0.5f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect pixels = pixelRect;
			return new Vector3((position.x - pixels.x) / Math.Max(1f, pixels.width), (position.y - pixels.y) / Math.Max(1f, pixels.height),
				position.z);
		}

		internal override void OnEngineEnable()
		{
			base.OnEngineEnable();
			if (!s_ResetHooked)
			{
				s_ResetHooked = true;
				EngineHost.Resetting += () => s_Live.Clear();
			}
			if (!s_Live.Exists(c => ReferenceEquals(c, this)))
			{
				s_Live.Add(this);
			}
		}

		internal override void OnEngineDisable()
		{
			s_Live.RemoveAll(c => ReferenceEquals(c, this));
			base.OnEngineDisable();
		}
	}
}
