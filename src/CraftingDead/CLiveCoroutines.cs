/*
 * An empty CMonoBehaviour subclass that declares no members of its own.
 */
using UnityEngine;

namespace CraftingDead
{
    public class CLiveCoroutines : CMonoBehaviour
    {
    }
}
