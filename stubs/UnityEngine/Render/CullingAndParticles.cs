// Stand-in for UnityEngine.CullingGroup, CullingGroupEvent, BoundingSphere and ParticleSystem
// (with its main and emission modules): culling never reports changes headless; particle
// systems keep their play state and particle count.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A sphere for culling groups.
	/// </summary>
	public partial struct BoundingSphere
	{
		public Vector3 position;
		public float radius;

		public BoundingSphere(Vector3 pos, float rad)
		{
			position = pos;
			radius = rad;
		}

		public BoundingSphere(Vector4 packedSphere)
		{
			position = new Vector3(packedSphere.x, packedSphere.y, packedSphere.z);
			radius = packedSphere.w;
		}
	}

	/// <summary>
	/// A visibility change of one sphere of a culling group.
	/// </summary>
	public partial struct CullingGroupEvent
	{
		internal int m_Index;
		internal bool m_IsVisible;
		internal bool m_WasVisible;
		internal int m_CurrentDistance;
		internal int m_PreviousDistance;

		public int index { get { return m_Index; } }
		public bool isVisible { get { return m_IsVisible; } }
		public bool wasVisible { get { return m_WasVisible; } }
		public bool hasBecomeVisible { get { return m_IsVisible && !m_WasVisible; } }
		public bool hasBecomeInvisible { get { return !m_IsVisible && m_WasVisible; } }
		public int currentDistance { get { return m_CurrentDistance; } }
		public int previousDistance { get { return m_PreviousDistance; } }
	}

	/// <summary>
	/// A culling group. Headless nothing is culled: every sphere counts as visible and
	/// onStateChanged never fires.
	/// </summary>
	public partial class CullingGroup : IDisposable
	{
		public delegate void StateChanged(CullingGroupEvent sphere);

		private BoundingSphere[] m_Spheres = new BoundingSphere[0];
		private int m_Count;
		private float[] m_Distances = new float[0];
		private Vector3 m_ReferencePoint;
		private Transform m_ReferenceTransform;

		public CullingGroup()
		{
			enabled = true;
		}

		public bool enabled { get; set; }

		public Camera targetCamera { get; set; }

		/// <summary>
		/// Stored; never invoked headless.
		/// </summary>
		public StateChanged onStateChanged { get; set; }

		public void SetBoundingSpheres(BoundingSphere[] array)
		{
			m_Spheres = array ?? new BoundingSphere[0];
			m_Count = m_Spheres.Length;
		}

		public void SetBoundingSphereCount(int count)
		{
			m_Count = Math.Max(0, Math.Min(count, m_Spheres.Length));
		}

		public void EraseSwapBack(int index)
		{
			if (index >= 0 && index < m_Count)
			{
				m_Spheres[index] = m_Spheres[m_Count - 1];
				m_Count--;
			}
		}

		public void SetBoundingDistances(float[] distances)
		{
			m_Distances = distances ?? new float[0];
		}

		public void SetDistanceReferencePoint(Vector3 point)
		{
			m_ReferencePoint = point;
			m_ReferenceTransform = null;
		}

		public void SetDistanceReferencePoint(Transform transform)
		{
			m_ReferenceTransform = transform;
		}

		/// <summary>
		/// Always true headless.
		/// </summary>
		public bool IsVisible(int index)
		{
			return index >= 0 && index < m_Count;
		}

		/// <summary>
		/// Distance band 0 for every sphere.
		/// </summary>
		public int GetDistance(int index)
		{
			return 0;
		}

		/// <summary>
		/// Indices of visible spheres (all of them).
		/// </summary>
		public int QueryIndices(bool visible, int[] result, int firstIndex)
		{
			if (!visible || result == null)
			{
				return 0;
			}
			int written = 0;
			for (int i = firstIndex; i < m_Count && written < result.Length; i++)
			{
				result[written++] = i;
			}
			return written;
		}

		public void Dispose()
		{
			m_Spheres = new BoundingSphere[0];
			m_Count = 0;
			onStateChanged = null;
			targetCamera = null;
		}
	}

	/// <summary>
	/// A particle system: play state, particle count and module values; nothing is simulated
	/// beyond play time.
	/// </summary>
	public partial class ParticleSystem : Component
	{
		[SerializeField] internal float m_Duration = 0.5f;
		[SerializeField] internal bool m_Loop;
		[SerializeField] internal bool m_PlayOnAwake = true;
		[SerializeField] internal MinMaxCurve m_StartLifetime = 0.5f;
		[SerializeField] internal MinMaxCurve m_StartSpeed = 5f;
		[SerializeField] internal MinMaxCurve m_StartSize = 1f;
		[SerializeField] internal MinMaxGradient m_StartColor = new Color(1, 1, 1, 1);
		[SerializeField] internal float m_SimulationSpeed = 1f;
		[SerializeField] internal int m_MaxParticles = 1000;
		[SerializeField] internal bool m_EmissionEnabled = true;
		[SerializeField] internal MinMaxCurve m_RateOverTime = 10f;
		[NonSerialized] private bool m_Playing;
		[NonSerialized] private bool m_Paused;
		[NonSerialized] private float m_PlayStart;
		[NonSerialized] private int m_Particles;
		[NonSerialized] private bool m_AutoPlayed;

		/// <summary>
		/// A value or range for module curves (constant only).
		/// </summary>
		public partial struct MinMaxCurve
		{
			public float constant;
			public float constantMin;
			public float constantMax;

			public MinMaxCurve(float constant)
			{
				this.constant = constant;
				constantMin = constant;
				constantMax = constant;
			}

			public MinMaxCurve(float min, float max)
			{
				constant = max;
				constantMin = min;
				constantMax = max;
			}

			public static implicit operator MinMaxCurve(float constant)
			{
				return new MinMaxCurve(constant);
			}
		}

		/// <summary>
		/// A colour or range for module gradients (colours only).
		/// </summary>
		public partial struct MinMaxGradient
		{
			public Color color;
			public Color colorMin;
			public Color colorMax;

			public MinMaxGradient(Color color)
			{
				this.color = color;
				colorMin = color;
				colorMax = color;
			}

			public static implicit operator MinMaxGradient(Color color)
			{
				return new MinMaxGradient(color);
			}
		}

		/// <summary>
		/// The main module; reads and writes go to the particle system.
		/// </summary>
		public partial struct MainModule
		{
			private readonly ParticleSystem m_System;

			internal MainModule(ParticleSystem pSystem)
			{
				m_System = pSystem;
			}

			/// <summary>
			/// Length of one cycle in seconds (0.5 unless set).
			/// </summary>
			public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = Math.Max(0.05f, value); } }
			public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
			public bool playOnAwake { get { return m_System.m_PlayOnAwake; } set { m_System.m_PlayOnAwake = value; } }
			public MinMaxCurve startLifetime { get { return m_System.m_StartLifetime; } set { m_System.m_StartLifetime = value; } }
			public MinMaxCurve startSpeed { get { return m_System.m_StartSpeed; } set { m_System.m_StartSpeed = value; } }
			public MinMaxCurve startSize { get { return m_System.m_StartSize; } set { m_System.m_StartSize = value; } }
			public MinMaxGradient startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value; } }
			public float simulationSpeed { get { return m_System.m_SimulationSpeed; } set { m_System.m_SimulationSpeed = value; } }
			public int maxParticles { get { return m_System.m_MaxParticles; } set { m_System.m_MaxParticles = value; } }
		}

		/// <summary>
		/// The emission module; reads and writes go to the particle system.
		/// </summary>
		public partial struct EmissionModule
		{
			private readonly ParticleSystem m_System;

			internal EmissionModule(ParticleSystem pSystem)
			{
				m_System = pSystem;
			}

			public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
			public MinMaxCurve rateOverTime { get { return m_System.m_RateOverTime; } set { m_System.m_RateOverTime = value; } }
		}

		public MainModule main
		{
			get { return new MainModule(this); }
		}

		public EmissionModule emission
		{
			get { return new EmissionModule(this); }
		}

		/// <summary>
		/// Playing until Stop, or until one cycle (duration) has passed when not looping.
		/// </summary>
		public bool isPlaying
		{
			get { return m_Playing && !m_Paused && !CycleOver(); }
		}

		public bool isPaused
		{
			get { return m_Paused; }
		}

		public bool isStopped
		{
			get { return !m_Playing || (!m_Paused && CycleOver()); }
		}

		public bool isEmitting
		{
			get { return isPlaying && m_EmissionEnabled; }
		}

		/// <summary>
		/// Particles emitted by Emit since the last Clear.
		/// </summary>
		public int particleCount
		{
			get { return Math.Min(m_Particles, m_MaxParticles); }
		}

		/// <summary>
		/// Seconds into the current cycle.
		/// </summary>
		public float time
		{
			get { return m_Playing ? Math.Min(Time.time - m_PlayStart, m_Duration) : 0f; }
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			if (!m_Playing || m_Paused || CycleOver())
			{
				if (!m_Paused)
				{
					m_PlayStart = Time.time;
				}
				m_Playing = true;
				m_Paused = false;
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			m_Playing = false;
			m_Paused = false;
		}

		public void Pause()
		{
			Pause(true);
		}

		public void Pause(bool withChildren)
		{
			if (m_Playing)
			{
				m_Paused = true;
			}
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool withChildren)
		{
			m_Particles = 0;
		}

		public void Emit(int count)
		{
			m_Particles = Math.Max(0, m_Particles + count);
		}

		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
		}

		private bool CycleOver()
		{
			return !m_Loop && Time.time - m_PlayStart >= m_Duration;
		}

		internal override void OnEngineEnable()
		{
			base.OnEngineEnable();
			if (m_PlayOnAwake && !m_AutoPlayed)
			{
				m_AutoPlayed = true;
				Play();
			}
		}
	}
}
