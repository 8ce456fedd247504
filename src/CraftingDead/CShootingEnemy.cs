/*
 * Enemy that attacks with arrows. Each attack animation call stops attacking if the target is
 * gone, shoots when damaging a block or when a direct ray reaches the player, and otherwise
 * reports that the player escaped. Arrows start one unit ahead at damageHeight and aim at the
 * player.
 */
using UnityEngine;
using SolvoTix;


namespace CraftingDead
{
	public sealed class CShootingEnemy : CEnemyNpc
	{
		protected override void OnAttackAnimation()
		{
			if (attackingTarget == null || attackingTarget.dead)
			{
				StopAttacking(true);
			}
			else
			{
				if (isDamagingBlock)
				{
					ShootArrow();
				}
				else if (HaveDirectRayToPlayer(60f, damageRange))
				{
					ShootArrow();
				}
				else
				{
					OnPlayerGotAwayForShoot();
				}
			}
		}

		private void ShootArrow()
		{
			var arrowPosition = transform.position + transform.forward;
			arrowPosition.y += damageHeight;

			var rotation = Quaternion.LookRotation(playerTransform.position - arrowPosition);

			// Spread is up to 1.9° of yaw and a pitch of −2° to 18°, mostly upward.
			rotation *= Quaternion.Euler(CVector3.up * Random.Range(-1.9f, 1.9f));
			rotation *= Quaternion.Euler(CVector3.left * Random.Range(-2f, 18f));

			CInGameController.Instance.handItemController.ShootArrow(transform, arrowPosition, rotation, default(Vector2));

			audioHandle.PlaySound(EWeaponType.Bow);
		}
		
	}
}
