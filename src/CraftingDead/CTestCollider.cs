/*
 * Holds an inspector-assigned NPC reference and height; defines no behavior.
 */
using UnityEngine;

namespace CraftingDead
{
    public class CTestCollider : CMonoBehaviour
    {
        [SerializeField] private CNpcBase npc;
        [SerializeField] private int height;
    }
}
