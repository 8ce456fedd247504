/*
 * Drives a passive animal that flees when hit, wanders at random and can graze. UpdateBehavior
 * runs on each AI tick of the base class and rolls a random action through MakeRandomDecision
 * unless the animal is fleeing; ProcessMovingForward runs every frame while moving and reads the
 * ray grid filled by CastHeightRays. Grazing happens in two steps: Eat locks onto a grass block
 * under the feet, and a later Eating roll calls CompleteEat, which turns the block to earth and
 * restores it as grass after 10 seconds.
 */
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
	public class CFriendlyNpc : CNpcBase
	{
		private const float MAX_DISTANCE_TO_RUN = 5f;
		private const float RUNNING_AWAY_TIME = 5f;

		[SerializeField]
		[Tooltip("Ci moze zrat travu")]
		protected bool eatsGrass;

		/// <summary>
		/// Grass block being eaten or regrowing; while non-null, Eat will not pick a new block, so
		/// one animal grazes one block at a time.
		/// </summary>
		private CBlock eatingBlock;
		/// <summary>
		/// While set, UpdateBehavior skips random decisions so the flight direction holds until
		/// StopRunningAway clears it.
		/// </summary>
		private bool runningAway;
		
		public override bool GetDamage(DamageInfo pDamageInfo, bool pInstantKill = false)
		{
			base.GetDamage(pDamageInfo, pInstantKill);

			if (damageHandler.dead)
			{
				base.OnNpcDied(pDamageInfo);
				return true;
			}

			// The base call returned while still alive; a damage source makes the animal run, and
			// StopRunningAway is queued on a RUNNING_AWAY_TIME (5 s) timer.
			if (pDamageInfo.source)
			{

				runningAway = true;
				this.Timer(StopRunningAway, RUNNING_AWAY_TIME, true);

				Vector3 attackerPosition = pDamageInfo.source.attacker.position;
				SetMovingState(EMovingState.Running);

				// 2·pos − attacker mirrors the attacker through the animal, so it faces straight
				// away: at (0,0,0) with an attacker at (3,0,0) it looks at (−3,0,0). Beyond 5
				// units it just turns ±45°.
				if (this.transform.position.Distance3D(attackerPosition) < MAX_DISTANCE_TO_RUN)
					SetLookingDirection(2f * this.transform.position - attackerPosition);
				else
					SetRandomLookingDirection();

			}
			// False means the hit did not kill.
			return false;
		}

		protected override void OnNpcDied(DamageInfo pDamageInfo)
		{
			StopRunningAway();
			base.OnNpcDied(pDamageInfo);
		}

		protected override void UpdateBehavior()
		{
			if (!runningAway) MakeRandomDecision();

			// A 0.5-unit rigidbody sweep forward that meets a block turns the animal away from the
			// hit point, using the same mirroring as GetDamage.
			if (isInMove && body.SweepTest(transform.forward, out var hit, 0.5f, QueryTriggerInteraction.Ignore) && hit.IsBlock())
			{
				SetLookingDirection(2f * transform.position - hit.point); 
			}
		}

		private void StopRunningAway()
		{
			runningAway = false;
			if (alive) SetIdle();
		}

		protected override void ProcessMovingForward()
		{
			jumping = false;
			CastHeightRays();

			// Rows 1..size.y−1 of the ray grid must be clear; a blocked body height means turning.
			if (HaveSpace(1, size.y - 1))
			{
				if (IsColliderInFront())
				{
					// Bottom-row obstacle within 0.3 units, ignoring other NPCs: jump if every
					// higher row is clear at that distance, else turn.
					if (HitCollider(0, 0.3f, false))
					{
						if (HaveSpace(1, 0.3f, this.size.y))
						{
							jumping = true;
						}
						else
						{
							SetRandomLookingDirection();
						}
					}
				}
				else
				{
					// No ground below the front point; IsColliderInFront counts such frames, and
					// after FRONT_OBJECT_COUNTER_MAX in a row the animal stops instead of turning
					// again.
					if (frontObjectCounter >= FRONT_OBJECT_COUNTER_MAX) SetIdle();
					else SetRandomLookingDirection();
				}
			}
			else
			{
				SetRandomLookingDirection();
			}
		}

		protected void Eat()
		{
			if (eatsGrass && eatingBlock == null)
			{
				var position = transform.position;
				// The block cell the animal stands on: the cell half a block below its feet; only
				// grass starts eating.
				eatingBlock = gameController.world.GetBlock(new CPosition3(position + CVector3.down * 0.5f), true);

				if (eatingBlock == null || eatingBlock.type != EBlockType.Grass)
				{
					eatingBlock = null;
				}
				else
				{
					SetMovingState(EMovingState.Eating);
				}
			}
		}

		protected void MoveForward(bool pRunning)
		{
			SetMovingState(pRunning ? EMovingState.Running : EMovingState.Walking);
		}

		protected override void MakeRandomDecision(bool pForced = false)
		{
			// A forced decision draws only from [0, 0.004), so a standing, walking or running
			// animal always acts; a normal tick mostly does nothing.
			var rand = !pForced ? UnityEngine.Random.value : UnityEngine.Random.Range(0f, 0.004f);
			// Each branch spans 0.001 of the roll, so on a normal tick a standing animal acts with
			// a 0.4% chance, and running stops or slows with 0.2% each.
			switch (movingState)
			{
				case EMovingState.Standing:
					if (rand < .001f)
					{
						SetRandomLookingDirection();
					}
					else if (rand < .002f)
					{
						Eat();
					}
					else if (rand < .003f)
					{
						MoveForward(true);
					}
					else if (rand < .004f)
					{
						SetRandomLookingDirection();
						MoveForward(false);
					}

					break;
				case EMovingState.Walking:

					if (rand < .001f)
					{
						SetIdle();
					}
					else if (rand < .002f)
					{
						MoveForward(true);
					}
					else if (rand < .003f)
					{
						Eat();
					}
					else if (rand < .004f)
					{
						SetRandomLookingDirection();
					}

					break;
				case EMovingState.Running:

					if (rand < .002f)
					{
						SetIdle();
					}
					else if (rand < .004f)
					{
						MoveForward(false);
					}

					break;
				case EMovingState.Eating:
					if (rand < .001f)
					{
						// Eat sets Eating after finding a grass block; an animal loaded while
						// eating has none and just moves on.
						if (eatingBlock != null) CompleteEat();
						SetRandomLookingDirection();
						MoveForward(false);
					}
					break;
			}
		}
		
		protected void CompleteEat()
		{
			eatingBlock.SetBlock(EBlockType.Earth);
			eatingBlock.chunk.UpdateNext();

			// The restore runs on the chunk's timer after 10 seconds and clears eatingBlock, which
			// lets this animal graze again.
			eatingBlock.chunk.Timer(() =>
			{
				eatingBlock.type = EBlockType.Grass;
				eatingBlock.chunk.UpdateNext();
				eatingBlock = null;
			}, 10f, true);
		}

		/// <summary>
		/// Animate calls this before setting a new trigger, so a pending trigger cannot fire after
		/// the state changed.
		/// </summary>
		protected override void ResetAnimations()
		{
			anim.ResetTrigger(Animations.Idle);
			anim.ResetTrigger(Animations.Walk);
			anim.ResetTrigger(Animations.Eat);
			anim.ResetTrigger(Animations.Run);
		}
	}
}
