/*
 * Exposes an ECustomCurveId value chosen in the inspector to the audio base class as a plain
 * integer curve id.
 */
using UnityEngine;
using SolvoTix;
using SolvoTix.Audio;

namespace CraftingDead
{
    public class CCustomAudioCurveId : CCustomAudioCurveIdBase
    {
        // --------------
        // Variables
        //

        // Serialized private
        [SerializeField] private ECustomCurveId id;

        // --------------
        // Functions
        //
        // Public

        public override int GetCurveId()
        {
            return (int)id;
        }
    }
}
