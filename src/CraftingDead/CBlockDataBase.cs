/*
 * Defines the shared description of a block type: health, collider, transparency, alpha, rebuild
 * and range settings. It also holds a texture and sprite that are fetched from the in-game sprite
 * cache on first read and then cached, plus one empty virtual hook per mesh face and per collider
 * face. Subclasses supply the texture and sprite rectangles and override the face hooks to append
 * geometry to a CMeshData; a hook left alone adds nothing. SBlockInfo is a value-type bundle of
 * the same settings, built through its constructor and chainable setters. SetType fills type and
 * category together, and ClearCache drops the cached images so the next read fetches them again.
 */
using System;

using SolvoTix;

using UnityEngine;

namespace CraftingDead
{
    public abstract partial class CBlockDataBase
    {
        /// <summary>
        /// Each setter changes the struct it is called on and returns a copy of it. In a chain such
        /// as new SBlockInfo(100, true).Range(5f).Transparent(true), every change reaches the final
        /// value. Calling a setter on a stored variable without keeping the result still updates
        /// that variable.
        /// </summary>
        public struct SBlockInfo
        {
            public short maxHealth;
            public bool hasBoxCollider;
            public bool hasMeshCollider;
            public bool hasSameColliderGeometry;
            public bool transparent;
            public bool rebuildable;
            public bool containsAlpha;
            public float range;

            /// <summary>
            /// Only maxHealth and pHasMeshCollider are required. The defaults give the same
            /// collider geometry, no box collider, not transparent, not rebuildable, range
            /// DEFAULT_RANGE (9) and no alpha. The parameter order differs from the field order,
            /// with range coming before containsAlpha.
            /// </summary>
            public SBlockInfo(Int16 pMaxHealth, Boolean pHasMeshCollider, Boolean pHasSameColliderGeometry = true, Boolean pHasBoxCollider = false,
                              Boolean pTransparent = false, Boolean pRebuildable = false, Single pRange = CBlockDataBase.DEFAULT_RANGE, Boolean pContainsAlpha = false)
            {
                maxHealth = pMaxHealth;
                hasMeshCollider = pHasMeshCollider;
                hasSameColliderGeometry = pHasSameColliderGeometry;
                hasBoxCollider = pHasBoxCollider;
                transparent = pTransparent;
                rebuildable = pRebuildable;
                containsAlpha = pContainsAlpha;
                range = pRange;
            }

            public SBlockInfo Health(Int16 pMaxHealth)
            {
                maxHealth = pMaxHealth;
                return this;
            }
            public SBlockInfo HasMeshCollider(Boolean pHasMeshCollider)
            {
                hasMeshCollider = pHasMeshCollider;
                return this;
            }
            public SBlockInfo HasSameColliderGeometry(Boolean pHasSameColliderGeometry)
            {
                hasSameColliderGeometry = pHasSameColliderGeometry;
                return this;
            }
            public SBlockInfo HasBoxCollider(Boolean pHasBoxCollider)
            {
                hasBoxCollider = pHasBoxCollider;
                return this;
            }
            public SBlockInfo Transparent(Boolean pTransparent)
            {
                transparent = pTransparent;
                return this;
            }
            public SBlockInfo Range(Single pRange)
            {
                range = pRange;
                return this;
            }
            public SBlockInfo ContainsAlpha(Boolean pContainsAlpha)
            {
                containsAlpha = pContainsAlpha;
                return this;
            }
        }

        #region Variables
        /// <summary>
        /// type and category are meant to be set together through SetType; writing type directly
        /// leaves category as it was.
        /// </summary>
        public EBlockType type;
        public EBlockCategory category;
        public Int16 maxHealth;
        //Kontroluje, ci blok obsahuje priehladne miesta - ak ano, tak prida rotovanu a zrkadlovu verziu tohto bloku
        public Boolean hasEmptySpaces;
        public Boolean hasBoxCollider;
        public Boolean hasMeshCollider;
        //Kontroluje, ci collider a model bloku su totozne
        public Boolean hasSameColliderGeometry = true;
        //Dostrel
        public Single range = DEFAULT_RANGE;
        //Priehladny alebo polopriehladny blok
        public Boolean containsAlpha;
        //Moze nasledne byt znicujelny
        public Boolean rebuildable;

        /// <summary>
        /// Backing caches for texture and sprite. Null means the image has not been fetched yet or
        /// the last fetch threw.
        /// </summary>
        protected Texture _texture;
        protected Sprite _sprite;
        #endregion Variables

        #region Properties
        /// <summary>
        /// Rectangles that the texture and sprite getters pass to the sprite cache's GetTexture and
        /// GetSprite.
        /// </summary>
        protected abstract Rect texRect { get; }
        protected abstract Rect spriteRect { get; }

        /// <summary>
        /// Subclasses map each face direction to a 2D texture position.
        /// </summary>
        protected abstract CPosition2 TexturePosition(EDirection pDirection);

        /// <summary>
        /// Get Block texture and cache it.
        /// </summary>
        public Texture texture
        {
            get
            {
                // Unity's overloaded equality also treats a destroyed texture as null, so a
                // destroyed texture is fetched again here.
                if (_texture == null)
                {
                    try
                    {
                        _texture = CInGameController.Instance.spriteCache.GetTexture(texRect);
                    }
                    catch (Exception e)
                    {
                        // On failure the block type and exception message are logged and the cache
                        // stays null. The getter then returns null, and the next read tries the
                        // fetch again.
                        CDebug.LogError(type + " ma zle definovanu texturu (" + e.Message + ")");
                    }
                }

                return _texture;
            }
        }
        /// <summary>
        /// Get Block sprite and cache it.
        /// </summary>
        public Sprite sprite
        {
            get
            {
                if (_sprite == null)
                {
                    try
                    {
                        // FullRect asks for a plain rectangular sprite mesh instead of one fitted
                        // to the image outline. A failure is handled the same way as for the
                        // texture.
                        _sprite = CInGameController.Instance.spriteCache.GetSprite(spriteRect, SpriteMeshType.FullRect);
                    }
                    catch (Exception e)
                    {
                        CDebug.LogError(type + " ma zle definovany sprite (" + e.Message + ")");
                    }
                }

                return _sprite;
            }
        }
        #endregion Properties
        #region Constants
        /// <summary>
        /// Shared default for both the range field and the SBlockInfo constructor.
        /// </summary>
        public const Single DEFAULT_RANGE = 9f;
        #endregion Constants

        /// <summary>
        /// After this, the next read of texture or sprite queries the sprite cache again instead of
        /// using the old objects.
        /// </summary>
        public void ClearCache()
        {
            _texture = null;
            _sprite = null;
        }

        /// <summary>
        /// Looks the category up in CConfigBlocks every time, so category always matches the type
        /// set here.
        /// </summary>
        public void SetType(EBlockType pType)
        {
            type = pType;
            category = CConfigBlocks.GetBlockCategory(pType);
        }

        #region Faces Generation
        /// <summary>
        /// Every face hook is empty by default, so a block emits only the faces its subclass
        /// overrides. Each hook receives the block position, the mesh data to append to, the
        /// direction info by reference, the collider flag and a light value.
        /// </summary>
        public virtual void FaceDataUp(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, Boolean pGenerateColliders, Single light)
        {

        }

        public virtual void FaceDataDown(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, Boolean pGenerateColliders, Single light)
        {

        }

        public virtual void FaceDataNorth(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, Boolean pGenerateColliders, Single light)
        {

        }

        public virtual void FaceDataSouth(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, Boolean pGenerateColliders, Single light)
        {

        }

        public virtual void FaceDataEast(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, Boolean pGenerateColliders, Single light)
        {

        }

        public virtual void FaceDataWest(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, Boolean pGenerateColliders, Single light)
        {

        }

        /// <summary>
        /// The diagonal hooks are also empty here; a subclass opts into each one separately.
        /// </summary>
        public virtual void FaceDataLeftFrontDiagonal(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, Boolean pGenerateColliders, Single light)
        {

        }

        public virtual void FaceDataLeftBackDiagonal(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, Boolean pGenerateColliders, Single light)
        {

        }

        public virtual void FaceDataRightFrontDiagonal(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, Boolean pGenerateColliders, Single light)
        {

        }

        public virtual void FaceDataRightBackDiagonal(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, Boolean pGenerateColliders, Single light)
        {

        }

        /// <summary>
        /// The collider-only hooks take no light value and are empty by default as well.
        /// </summary>
        public virtual void FaceDataUpCollider(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, Boolean pGenerateColliders)
        {

        }

        public virtual void FaceDataDownCollider(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, Boolean pGenerateColliders)
        {

        }

        public virtual void FaceDataNorthCollider(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, Boolean pGenerateColliders)
        {

        }

        public virtual void FaceDataSouthCollider(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, Boolean pGenerateColliders)
        {

        }

        public virtual void FaceDataEastCollider(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, Boolean pGenerateColliders)
        {

        }

        public virtual void FaceDataWestCollider(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, Boolean pGenerateColliders)
        {

        }
        #endregion Faces Generation
    }
}
