/*
 * Keeps fence blocks' models and facings in step with their horizontal neighbours when a fence is
 * placed or removed. ComputeFenceDirection probes the four side neighbours. For each Fence01
 * neighbour, ActualizeFence moves its model one connection up or down via GetFenceObjectAdd or
 * GetFenceObjectSub, re-aims its blockDirection, stores the new model and calls UpdateNext on its
 * chunk. The number of fence neighbours is returned, and on placement the placed fence's own
 * facing is chosen from which sides are occupied. ComputeDirAndModelSub holds the removal-side
 * facing rules, driven by a per-side table of directions.
 */
using SolvoTix;
using System;

using UnityEngine;

namespace CraftingDead
{
    public static class CFenceUtility
    {
        /// <summary>
        /// Returns how many of the four side neighbours are Fence01 blocks, except that a placement
        /// with exactly two neighbours at right angles returns 5. For example, neighbours to the
        /// right and front give blockDirection Right and 5, while right and left give Left and 2.
        /// On removal pDirection is not touched.
        /// </summary>
        public static Int32 ComputeFenceDirection(CWorld pWorld, CPosition3 pPos, ref SDirectionInfo pDirection, Boolean pIsRemoving)
        {
            Int32 supports = 0;

            var right = false;
            var left = false;
            var front = false;
            var back = false;

            // Each probe both tests the neighbour and rewrites it. Running this twice for one
            // placement would therefore step each neighbour's model up twice.
            if (ActualizeFence(pWorld, pPos + CPosition3.right, EDirection.Right, pIsRemoving))
            {
                right = true;
                supports++;
            }

            if (ActualizeFence(pWorld, pPos + CPosition3.left, EDirection.Left, pIsRemoving))
            {
                left = true;
                supports++;
            }

            if (ActualizeFence(pWorld, pPos + CPosition3.forward, EDirection.Front, pIsRemoving))
            {
                front = true;
                supports++;
            }

            if (ActualizeFence(pWorld, pPos + CPosition3.back, EDirection.Back, pIsRemoving))
            {
                back = true;
                supports++;
            }

            // Only a placed fence takes a facing from its neighbours. With zero or four
            // neighbours, no case matches and pDirection keeps its incoming value.
            if (!pIsRemoving)
            {
                switch (supports)
                {
                    // A single neighbour: the fence faces toward it.
                    case 1:
                        if (right) pDirection.blockDirection = EDirection.Right;
                        else if (left) pDirection.blockDirection = EDirection.Left;
                        else if (front) pDirection.blockDirection = EDirection.Front;
                        else pDirection.blockDirection = EDirection.Back;
                        break;

                    // The straight pairs (right with left, front with back) fall through to return
                    // 2. The four perpendicular pairs return 5 at once.
                    case 2:
                        if (right && front) { pDirection.blockDirection = EDirection.Right; return 5; }
                        else if (right && left) pDirection.blockDirection = EDirection.Left;
                        else if (right && back) { pDirection.blockDirection = EDirection.Back; return 5; }
                        else if (front && left) { pDirection.blockDirection = EDirection.Front; return 5; }
                        else if (front && back) pDirection.blockDirection = EDirection.Back;
                        else if (left && back) { pDirection.blockDirection = EDirection.Left; return 5; }
                        break;

                    // All four possible triples are covered, and each one gets a fixed facing.
                    case 3:
                        if (right && left && front) pDirection.blockDirection = EDirection.Right;
                        else if (right && left && back) pDirection.blockDirection = EDirection.Left;
                        else if (right && back && front) pDirection.blockDirection = EDirection.Back;
                        else if (left && back && front) pDirection.blockDirection = EDirection.Front;
                        break;
                }
            }

            return supports;
        }

        /// <summary>
        /// pPos is the neighbour's position, and pChangedBlock is the side of the changed fence on
        /// which that neighbour lies. For example, Right means the changed fence sits to the
        /// neighbour's left. Returns false and changes nothing unless the block there is Fence01.
        /// Otherwise it assigns a new model and facing, updates the neighbour's chunk and returns
        /// true.
        /// </summary>
        private static Boolean ActualizeFence(CWorld pWorld, CPosition3 pPos, EDirection pChangedBlock, Boolean pIsRemoving)
        {
            var b = pWorld.GetBlock(pPos);
            if (b == null)
                return false;

            if (b.type != EBlockType.Fence01)
                return false;

            // The cast requires every Fence01 block to carry CGameObjectFenceData; any other data
            // type throws InvalidCastException here.
            var blockData = (CGameObjectFenceData)b.blockData;

            CGameObjectComponent newMesh;

            if (!pIsRemoving)
            {
                // The new model depends on the neighbour's current model and facing, so it must be
                // computed before either is overwritten below.
                newMesh = GetFenceObjectAdd(b, blockData, pChangedBlock);

                switch (pChangedBlock)
                {
                    case EDirection.Right:
                        // A neighbour that has just gained its first connection faces back toward
                        // the changed fence: Right gives Left, Back gives Front, Left gives Right,
                        // and Front gives Back.
                        if (newMesh == blockData.OneSide)
                        {
                            b.directions.blockDirection = EDirection.Left;
                        }
                        else
                        {
                            // Otherwise the facing is corrected only for the prior facings listed
                            // in this inner switch; any other prior facing is kept.
                            switch (b.directions.blockDirection)
                            {
                                // Prior facing Back: a ThreeSide result faces Front if the block
                                // forward of the neighbour is a fence, otherwise Left. Any other
                                // result faces Left.
                                case EDirection.Back:
                                    if (blockData.ThreeSide == newMesh)
                                    {
                                        var b2 = pWorld.GetBlock(pPos + CPosition3.forward);
                                        if (b2 != null && b2.type == EBlockType.Fence01)
                                            b.directions.blockDirection = EDirection.Front;
                                        else
                                            b.directions.blockDirection = EDirection.Left;
                                    }
                                    else
                                    {
                                        b.directions.blockDirection = EDirection.Left;
                                    }
                                    break;

                                // Prior facing Right stays Right only for a ThreeSide result; any
                                // other result turns it Left.
                                case EDirection.Right:
                                    if (blockData.ThreeSide == newMesh)
                                        b.directions.blockDirection = EDirection.Right;
                                    else
                                        b.directions.blockDirection = EDirection.Left;
                                    break;
                            }
                        }
                        break;

                    case EDirection.Back:
                        if (newMesh == blockData.OneSide)
                        {
                            b.directions.blockDirection = EDirection.Front;
                        }
                        else
                        {
                            switch (b.directions.blockDirection)
                            {
                                // Prior facing Left: a ThreeSide result checks the block to the
                                // neighbour's right, facing Right if it is a fence and Front if
                                // not. Other results face Front.
                                case EDirection.Left:
                                    if (blockData.ThreeSide == newMesh)
                                    {
                                        var b2 = pWorld.GetBlock(pPos + CPosition3.right);
                                        if (b2 != null && b2.type == EBlockType.Fence01)
                                            b.directions.blockDirection = EDirection.Right;
                                        else
                                            b.directions.blockDirection = EDirection.Front;
                                    }
                                    else
                                    {
                                        b.directions.blockDirection = EDirection.Front;
                                    }
                                    break;
                            }
                        }
                        break;

                    case EDirection.Left:
                        if (newMesh == blockData.OneSide)
                        {
                            b.directions.blockDirection = EDirection.Right;
                        }
                        else
                        {
                            switch (b.directions.blockDirection)
                            {
                                // Prior facing Front: a ThreeSide result checks the block to the
                                // neighbour's left, facing Right if it is a fence and Back if not.
                                // Other results face Right.
                                case EDirection.Front:
                                    if (blockData.ThreeSide == newMesh)
                                    {
                                        var b2 = pWorld.GetBlock(pPos + CPosition3.left);
                                        if (b2 != null && b2.type == EBlockType.Fence01)
                                            b.directions.blockDirection = EDirection.Right;
                                        else
                                            b.directions.blockDirection = EDirection.Back;
                                    }
                                    else
                                    {
                                        b.directions.blockDirection = EDirection.Right;
                                    }
                                    break;
                            }
                        }
                        break;

                    case EDirection.Front:
                        if (newMesh == blockData.OneSide)
                        {
                            b.directions.blockDirection = EDirection.Back;
                        }
                        else
                        {
                            switch (b.directions.blockDirection)
                            {
                                // Under Front, only a prior Right facing changes, to Back,
                                // whichever model was chosen.
                                case EDirection.Right:
                                    b.directions.blockDirection = EDirection.Back;
                                    break;
                            }
                        }
                        break;
                }
            }
            else
            {
                // Removal steps the model down one connection; ComputeDirAndModelSub may still
                // replace a resulting TwoSide with TwoSide90.
                newMesh = GetFenceObjectSub(b, blockData);

                switch (pChangedBlock)
                {
                    case EDirection.Right:
                        // Each side passes a control offset and a direction table. pD1 or pD2 is
                        // used when three connections shrink to a corner, pD3 when the
                        // perpendicular probe finds no fence, pD4 for other results that are not
                        // OneSide, pD5 for a corner reduced to one side, and pD7 for a straight
                        // piece reduced to one side.
                        ComputeDirAndModelSub(pWorld, ref pPos, ref newMesh, ref blockData, ref b, CPosition3.forward, EDirection.Right,
                                              EDirection.Back, EDirection.Back, EDirection.Back, EDirection.Front, EDirection.Right);
                        break;

                    case EDirection.Front:
                        ComputeDirAndModelSub(pWorld, ref pPos, ref newMesh, ref blockData, ref b, CPosition3.right, EDirection.Right,
                                              EDirection.Front, EDirection.Right, EDirection.Right, EDirection.Right, EDirection.Front);
                        break;

                    case EDirection.Left:
                        ComputeDirAndModelSub(pWorld, ref pPos, ref newMesh, ref blockData, ref b, CPosition3.back, EDirection.Left,
                                              EDirection.Front, EDirection.Back, EDirection.Front, EDirection.Back, EDirection.Left);
                        break;

                    case EDirection.Back:
                        ComputeDirAndModelSub(pWorld, ref pPos, ref newMesh, ref blockData, ref b, CPosition3.left, EDirection.Left,
                                              EDirection.Back, EDirection.Right, EDirection.Left, EDirection.Left, EDirection.Back);
                        break;
                }
            }

            // The model is stored only after the facing logic, because ComputeDirAndModelSub
            // compares against the neighbour's previous model.
            b.gameObjectComponent = newMesh;

            // Calls UpdateNext on the chunk that holds the neighbour, located by the neighbour's
            // world position.
            pWorld.GetChunkByWorldPosition(pPos).UpdateNext();

            return true;
        }

        /// <summary>
        /// Sets the removal-side facing of pBlock and may switch pNewMesh from TwoSide to
        /// TwoSide90, while pBlock.gameObjectComponent still holds the old model. pControlSides is
        /// a horizontal unit offset. The same offset with x and z swapped, for example (0,0,1)
        /// becoming (1,0,0), is probed as a second, perpendicular side.
        /// </summary>
        private static void ComputeDirAndModelSub(CWorld pWorld, ref CPosition3 pPos, ref CGameObjectComponent pNewMesh, ref CGameObjectFenceData pBlockData, ref CBlock pBlock,
                                                  CPosition3 pControlSides, EDirection pD1, EDirection pD2, EDirection pD3, EDirection pD4, EDirection pD5, EDirection pD7)
        {
            // This branch covers every result except OneSide, including NoSide.
            if (pNewMesh != pBlockData.OneSide)
            {
                // Three connections reduced by one: if the perpendicular probe still finds a
                // fence, the model becomes TwoSide90. The control-side probe then picks pD1 if it
                // finds a fence and pD2 if not.
                if (pBlock.gameObjectComponent == pBlockData.ThreeSide)
                {
                    var b = pWorld.GetBlock(pPos + new CPosition3(pControlSides.z, pControlSides.y, pControlSides.x));
                    if (b != null && b.type == EBlockType.Fence01)
                    {
                        b = pWorld.GetBlock(pPos + pControlSides);
                        if (b != null && b.type == EBlockType.Fence01)
                            pBlock.directions.blockDirection = pD1;
                        else
                            pBlock.directions.blockDirection = pD2;

                        pNewMesh = pBlockData.TwoSide90;
                    }
                    else
                    {
                        pBlock.directions.blockDirection = pD3;
                    }
                }
                else
                {
                    pBlock.directions.blockDirection = pD4;
                }
            }
            else if (pBlock.gameObjectComponent == pBlockData.TwoSide90)
            {
                var b = pWorld.GetBlock(pPos + pControlSides);
                if (b != null && b.type == EBlockType.Fence01)
                    pBlock.directions.blockDirection = pD5;
                else
                    pBlock.directions.blockDirection = pD5.RotateEDirection(ERotation.R180);
            }
            else
            {
                // Only an old TwoSide reaches this branch, since GetFenceObjectSub returns OneSide
                // only for TwoSide or TwoSide90.
                pBlock.directions.blockDirection = pD7;
            }
        }

        /// <summary>
        /// Steps a model up one connection: NoSide to OneSide, either two-sided model to ThreeSide,
        /// and ThreeSide to FourSide. From OneSide the result is TwoSide when the new connection
        /// lies on the same axis as the current facing (Front/Back or Left/Right) and TwoSide90
        /// when it is perpendicular. For example, a OneSide facing Front plus a change on Left
        /// gives TwoSide90. FourSide, an unknown model, or OneSide with any other facing logs a
        /// warning and returns NoSide.
        /// </summary>
        private static CGameObjectComponent GetFenceObjectAdd(CBlock pBlock, CGameObjectFenceData pBlockData, EDirection pChangedBlock)
        {
            if (pBlock.gameObjectComponent == pBlockData.NoSide)
                return pBlockData.OneSide;

            if (pBlock.gameObjectComponent == pBlockData.OneSide)
            {
                switch (pBlock.directions.blockDirection)
                {
                    case EDirection.Front:
                    case EDirection.Back:
                        switch (pChangedBlock)
                        {
                            case EDirection.Front:
                            case EDirection.Back:
                                return pBlockData.TwoSide;
                            case EDirection.Left:
                            case EDirection.Right:
                                return pBlockData.TwoSide90;
                        }
                        break;

                    case EDirection.Left:
                    case EDirection.Right:
                        switch (pChangedBlock)
                        {
                            case EDirection.Front:
                            case EDirection.Back:
                                return pBlockData.TwoSide90;
                            case EDirection.Left:
                            case EDirection.Right:
                                return pBlockData.TwoSide;
                        }
                        break;
                }
            }

            if (pBlock.gameObjectComponent == pBlockData.TwoSide ||
                pBlock.gameObjectComponent == pBlockData.TwoSide90)
            {
                return pBlockData.ThreeSide;
            }

            if (pBlock.gameObjectComponent == pBlockData.ThreeSide)
                return pBlockData.FourSide;

            CDebug.LogWarning("Model plotu souseda je nestandardni - pridani plotu");
            return pBlockData.NoSide;
        }

        /// <summary>
        /// Steps a model down one connection: OneSide to NoSide, either two-sided model to OneSide,
        /// ThreeSide to TwoSide, and FourSide to ThreeSide. NoSide or an unknown model logs a
        /// warning and returns NoSide.
        /// </summary>
        private static CGameObjectComponent GetFenceObjectSub(CBlock pBlock, CGameObjectFenceData pBlockData)
        {
            if (pBlock.gameObjectComponent == pBlockData.OneSide)
                return pBlockData.NoSide;

            if (pBlock.gameObjectComponent == pBlockData.TwoSide ||
                pBlock.gameObjectComponent == pBlockData.TwoSide90)
            {
                return pBlockData.OneSide;
            }

            if (pBlock.gameObjectComponent == pBlockData.ThreeSide)
                return pBlockData.TwoSide;

            if (pBlock.gameObjectComponent == pBlockData.FourSide)
                return pBlockData.ThreeSide;

            CDebug.LogWarning("Model plotu souseda je nestandardni, odebirani plotu");
            return pBlockData.NoSide;
        }
    }
}
