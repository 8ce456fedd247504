/*
 * Gives an NPC collider component a flag marking it as head.
 */
using UnityEngine;

namespace CraftingDead
{

    public class CNpcCollider : CMonoBehaviour
    {
        public bool IsHead = false;
    }
}
