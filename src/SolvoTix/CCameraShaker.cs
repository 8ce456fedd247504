/*
 * Moves the camera's local position each LateUpdate, starting from the rest position captured in
 * Awake. It adds the offsets of every active shake plus an optional looping fire shake. Shake
 * starts a coroutine that writes Perlin-noise offsets into a CShaker record held in shakeOffsets.
 * StopShaker and StopAllShakes stop those coroutines and drop their records. When shakeRotation is
 * on, the camera also rolls with its horizontal offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SolvoTix
{
	public class CCameraShaker : CExtendedMonoBehaviour
	{
		/// <summary>
		/// One active shake: the coroutine driving it, which is the key for StopShaker, and the
		/// latest x/y offset it wrote.
		/// </summary>
		public class CShaker {
			public IEnumerator enumerator;
			public float x = 0.0f;
			public float y = 0.0f;
		}

		[SerializeField]private bool shakeRotation = false;

		private CFireInfo fireInfo = null;
		[SerializeField]private float rotationModificator = 100.0f;
		private Vector3 originalPosition;
		/// <summary>
		/// DoShake adds its record when it starts running and removes it when its duration has
		/// passed.
		/// </summary>
		private List<CShaker> shakeOffsets = new List<CShaker>();

    void Awake()
    {
      originalPosition = transform.localPosition;
    }

		void LateUpdate()
		{
			Vector3 localpos = originalPosition;
			for( int i = 0; i < shakeOffsets.Count; i++ )
			{
				localpos.x += shakeOffsets [i].x;
				localpos.y += shakeOffsets [i].y;
			}

			// With no active shakes the camera eases back to rest rather than snapping; a fire shake
			// starts from rest each frame, so its offsets do not pile up.
			if( shakeOffsets.Count == 0 && fireInfo == null )
			  localpos = Vector3.Lerp(trans.localPosition, originalPosition, Time.deltaTime * 10.0f);

			// The fire offset is added after the ease-back step, so it applies whether or not
			// other shakes are active.
			Vector2 shakeFireOffset = GetFireShake ();
			
			localpos.x += shakeFireOffset.x;
			localpos.y += shakeFireOffset.y;

			trans.localPosition = localpos;

			if( shakeRotation )
			{
				Vector3 angles = trans.localEulerAngles;
				// Roll follows the horizontal offset from rest, e.g. 0.01 x 100 gives about 1 degree.
				angles.z = Mathf.LerpAngle( angles.z, ( localpos.x - originalPosition.x ) * rotationModificator, Time.deltaTime * 10.0f );
				trans.localEulerAngles = angles;
			}
		}

		/// <summary>
		/// The returned enumerator identifies this shake for a later StopShaker call.
		/// </summary>
		public IEnumerator Shake( float pDuration = 1.0f, float pShakeSpeed = 20.0f, float pMagnitude = 0.3f )
		{
			CShaker shake = new CShaker ();
			IEnumerator shaker = DoShake( pDuration, pShakeSpeed, pMagnitude, shake );
			shake.enumerator = shaker;
			StartCoroutine ( shaker );
			return shaker;
		}

		/// <summary>
		/// Records are matched by reference, so an enumerator that has already finished or is
		/// unknown is ignored.
		/// </summary>
		public void StopShaker( IEnumerator pShaker )
		{
			for( int i = 0; i < shakeOffsets.Count; i++ )
			{
				if( shakeOffsets [i].enumerator == pShaker )
				{
					StopCoroutine ( shakeOffsets[i].enumerator );
					shakeOffsets.Remove( shakeOffsets [i] );
					return;
				}
			}
		}

		public void StopAllShakes()
		{
			for( int i = 0; i < shakeOffsets.Count; i++ )
			{
				StopCoroutine( shakeOffsets [ i ].enumerator );
			}
			shakeOffsets.Clear ();
		}

		/// <summary>
		/// The damper stays at 1 for the first half of the duration, then falls linearly to 0; at
		/// 75% it is 1 - (2*0.75 - 1) = 0.5. Noise in 0..1 is mapped to -1..1, so a magnitude of
		/// 0.3 gives offsets up to about ±0.3.
		/// </summary>
		IEnumerator DoShake( float pDuration, float pShakeSpeed, float pMagnitude, CShaker pShaker )
		{
			float progress = 0.0f;
			// A random start samples a different stretch of the noise field, so simultaneous
			// shakes move differently.
			float randomStart = UnityEngine.Random.Range ( -1000.0f, 1000.0f );
			shakeOffsets.Add( pShaker );

			while ( progress < pDuration )
			{
				progress += Time.deltaTime;
				
				float percentComplete = progress / pDuration; 
				float damper = 1.0f - Mathf.Clamp( 2.0f * percentComplete - 1.0f, 0.0f, 1.0f );
				
				// Over the whole duration the noise sample advances by pShakeSpeed units from the
				// random start.
				float speedVariable = randomStart + pShakeSpeed * percentComplete;
				
				float xvalue = ( Mathf.PerlinNoise( speedVariable, 0.0f) * 2.0f ) - 1.0f;
				float yvalue = ( Mathf.PerlinNoise( 0.0f, speedVariable ) * 2.0f ) - 1.0f;
				
				xvalue *= pMagnitude * damper;
				yvalue *= pMagnitude * damper;
				pShaker.x = xvalue;
				pShaker.y = yvalue;

				yield return null;
			}

			shakeOffsets.Remove( pShaker );
		}

		/// <summary>
		/// State of the looping fire shake; each loop is one damped burst of length loopDuration.
		/// </summary>
		class CFireInfo
		{
			public float speed;
			public float magnitude;
			public float loopDuration;
			public float timer;
			public float randomStart;

			public CFireInfo( float pSpeed, float pMagnitude, float pLoopDuration )
			{
				speed = pSpeed;
				magnitude = pMagnitude;
				loopDuration = pLoopDuration;
				ResetStartPos ();
			}

			public void ResetStartPos()
			{
				randomStart = UnityEngine.Random.Range( -1000.0f, 1000.0f );
			}
		}

		/// <summary>
		/// Replaces any running fire shake with a fresh one.
		/// </summary>
		public void StartFire( float pShakeSpeed, float pMagnitude, float pLoopDuration )
		{
			fireInfo = new CFireInfo ( pShakeSpeed, pMagnitude, pLoopDuration );
		}

		public void StopFireShake()
		{
			fireInfo = null;
		}

		/// <summary>
		/// Returns zero when no fire shake is active. Otherwise the timer advances by the frame
		/// time, and once it passes loopDuration a new random start is picked and the timer
		/// restarts. It then uses the same damping and noise as DoShake.
		/// </summary>
		private Vector2 GetFireShake()
		{
			Vector2 pos = CVector2.zero;

			if( fireInfo != null )
			{
				fireInfo.timer += Time.deltaTime;
				if( fireInfo.timer > fireInfo.loopDuration )
				{
					fireInfo.ResetStartPos();
					fireInfo.timer = 0.0f;
				}

				float percentComplete = fireInfo.timer / fireInfo.loopDuration;
              	float damper = 1.0f - Mathf.Clamp( 2.0f * percentComplete - 1.0f, 0.0f, 1.0f );
              	float speedVariable = fireInfo.randomStart + fireInfo.speed * percentComplete;
              	
              	float xvalue = ( Mathf.PerlinNoise( speedVariable, 0.0f) * 2.0f ) - 1.0f;
              	float yvalue = ( Mathf.PerlinNoise( 0.0f, speedVariable ) * 2.0f ) - 1.0f;
              	
              	xvalue *= fireInfo.magnitude * damper;
              	yvalue *= fireInfo.magnitude * damper;

				pos.x = xvalue;
				pos.y = yvalue;
			}

			return pos;
		}
	}
}
