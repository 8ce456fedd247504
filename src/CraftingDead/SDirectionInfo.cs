/*
 * Value bundle describing a block's orientation: the direction it faces, the direction its texture
 * is turned, and rotation steps about X and Z. The shorter constructors fill in Front as the
 * texture direction or R0 for both rotations. defaultDirection is Front facing with no rotation.
 */
using SolvoTix;


namespace CraftingDead
{
    public struct SDirectionInfo
    {
        /// <summary>
        /// Through the three-argument constructor, textureDirection is also Front.
        /// </summary>
        public readonly static SDirectionInfo defaultDirection = new SDirectionInfo(EDirection.Front, ERotation.R0, ERotation.R0);

        #region Variables
        public EDirection blockDirection;

        /// <summary>
        /// Rotacia textur
        /// </summary>
        public EDirection textureDirection;

        //Pouzivaju sa specialne pre bloky, ktore vyzaduju rotacie
        /// <summary>
        /// Rotacia blokov
        /// </summary>
        public ERotation blockRotationX, blockRotationZ;
        #endregion Variables

        #region Constructors
        /// <summary>
        /// Both rotations are set to R0.
        /// </summary>
        public SDirectionInfo(EDirection pBlockDirection, EDirection pTextureDirection)
            : this(pBlockDirection, pTextureDirection, ERotation.R0, ERotation.R0)
        {
        }

        public SDirectionInfo(EDirection pBlockDirection, ERotation pBlockRotationX, ERotation pBlockRotationZ)
            : this(pBlockDirection, EDirection.Front, pBlockRotationX, pBlockRotationZ)
        {
        }

        public SDirectionInfo(EDirection pBlockDirection, EDirection pTextureDirection, ERotation pBlockRotationX, ERotation pBlockRotationZ)
        {
            blockDirection = pBlockDirection;
            textureDirection = pTextureDirection;
            blockRotationX = pBlockRotationX;
            blockRotationZ = pBlockRotationZ;
        }
        #endregion Constructors

        public override string ToString()
        {
            return CStringBuilder.Instance.ToString(
                               "Block direction: ", blockDirection, ", ",
                               "Texture direction: ", textureDirection, ", ",
                               "X rotation: ", blockRotationX, ", ",
                               "Y rotation: ", blockRotationZ);
        }
    }
}
