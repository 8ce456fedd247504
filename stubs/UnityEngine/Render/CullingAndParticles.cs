// Stand-in for UnityEngine.CullingGroup, CullingGroupEvent, BoundingSphere and ParticleSystem
// (with its main module): culling never reports changes headless; particle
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
	}

	/// <summary>
	/// A visibility change of one sphere of a culling group.
	/// </summary>
	public partial struct CullingGroupEvent
	{
		internal bool m_IsVisible;
		public bool isVisible { get { return m_IsVisible; } }
	}

	/// <summary>
	/// A culling group. Headless nothing is culled: every sphere counts as visible and
	/// onStateChanged never fires.
	/// </summary>
	public partial class CullingGroup : IDisposable
	{
		public delegate void StateChanged(CullingGroupEvent sphere);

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
		}

		public void Dispose()
		{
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
		[NonSerialized] private bool m_Playing;
		[NonSerialized] private bool m_Paused;
		[NonSerialized] private float m_PlayStart;
		[NonSerialized] private bool m_AutoPlayed;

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
			/// Length of one cycle in seconds (0.5).
			/// </summary>
			public float duration { get { return m_System.m_Duration; } }
		}

		public MainModule main
		{
			get { return new MainModule(this); }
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

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool withChildren)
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
