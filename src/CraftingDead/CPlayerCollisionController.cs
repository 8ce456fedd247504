/*
 * When a trigger collider carrying CEnemyNpc enters, that enemy is turned to look at this object's
 * position.
 */
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
    public class CPlayerCollisionController : CMonoBehaviour
    {
        void OnTriggerEnter(Collider pCollider)
        {
            CEnemyNpc tmpEnemyNpc = pCollider.GetComponent<CEnemyNpc>();
            if (tmpEnemyNpc)
                tmpEnemyNpc.SetLookingDirection(transform.position);
        }

    }
}
