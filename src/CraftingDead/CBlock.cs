/*
 * Models one cell of a chunk, covering its type, block data, orientation and damage state, and
 * turns that state into mesh and collider data. SetBlock and SetEmpty change the cell. SetBlock
 * also tilts torches toward the aimed neighbour and picks a fence model from an index the world
 * computes. When the chunk is rebuilt, SetBlockData sends each cell to one of two paths:
 * CreateGraphicsData builds per-face cube geometry from rotated neighbours, which may sit in
 * adjacent chunks, and ImportDataFromModel copies a prefab mesh. Cells of a multi-cell object
 * share the parent's damage handler, texture and empty-space rule, and Remove walks the chain of
 * next cells.
 */
using System.Collections.Generic;
using SolvoTix;
using UnityEngine;
using UnityEngine.Assertions;

namespace CraftingDead {
	public class CBlock : IDamageable {
		/// <summary>
		/// Set once this cell has asked the chunk for a box collider, so that SetBlockData does not
		/// add a second one and SetEmpty knows to remove it.
		/// </summary>
		protected bool hasBoxCollider;
		/// <summary>
		/// Null for a single-cell block; otherwise links this cell to its object's parent cell and
		/// to the next cell that Remove takes down with it.
		/// </summary>
		protected CMultipleBlocksData multipleBlocks;
		public readonly CChunk chunk;
		/// <summary>
		/// Coordinates inside the owning chunk; GetBlockWithRotation treats 0 to CChunk.SIZE - 1 as
		/// in range.
		/// </summary>
		public readonly short x;
		public readonly short y;
		public readonly short z;
		public EBlockType type;
		public CBlockDataBase blockData;
		/// <summary>
		/// Facing and X/Z tilt of the block; CreateGraphicsData overwrites textureDirection before
		/// each face it emits.
		/// </summary>
		public SDirectionInfo directions;
		public CGameObjectComponent gameObjectComponent;

		/// <summary>
		/// Stays null until DamageHandler is first read or SetBlock receives a health; while null,
		/// health reports maxHealth.
		/// </summary>
		private CDamageHandlerBase damageHandler;

		public CBlock(CChunk pChunk, short x, short y, short z) {
			chunk = pChunk;
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public bool isSpikes {
			get { return CConfigBlocks.IsBlockSpikes(type); }
		}

		public bool isDoor {
			get { return CConfigBlocks.IsBlockDoor(type); }
		}

		public bool IsDoorOpen {
			// The world is queried with the chunk's transform position plus the local coordinates,
			// that is, a world-space cell.
			get { return CSingleton<CInGameController>.Instance.world.IsDoorOpen(localPosition + (CPosition3) chunk.transform.position); }
		}

		public SBlockInfo blockInfo {
			get { return new SBlockInfo(type, directions.blockDirection, directions.textureDirection, directions.blockRotationX, directions.blockRotationZ, health); }
		}

		public WeaponInfo weaponInfo {
			get { return CConfigWeapons.GetWeaponInfo(type); }
		}

		public CPosition3 localPosition {
			get { return new CPosition3(x, y, z); }
		}

		public Vector3 localVector {
			get { return new Vector3(x, y, z); }
		}

		/// <summary>
		/// Grid origin of the chunk plus the local offset; for example, chunk (16,0,32) and cell
		/// (3,5,1) give (19,5,33).
		/// </summary>
		public CPosition3 globalPosition {
			get {
				var pos = chunk.position;
				pos.x += x;
				pos.y += y;
				pos.z += z;
				return pos;
			}
		}

		public Vector3 globalVector {
			get { return chunk.transform.position + new Vector3(x, y, z); }
		}

		public CBlock parentBlock {
			get { return multipleBlocks != null ? multipleBlocks.parentBlock : null; }
		}

		/// <summary>
		/// Builds the handler at full health on first access, so reading alive or dead also creates
		/// it; for a child cell this yields the parent's handler.
		/// </summary>
		public CDamageHandlerBase DamageHandler {
			get {
				if (damageHandler == null) {
					AssignDamageHandler(blockData.maxHealth);
				}
				return damageHandler;
			}
		}

		/// <summary>
		/// Reads the field directly so that an untouched block reports maxHealth without creating a
		/// handler.
		/// </summary>
		public short health {
			get { return damageHandler != null ? damageHandler.health : blockData.maxHealth; }
		}

		/// <summary>
		/// nonEmpty is tested first, so an empty cell, whose blockData is null after SetEmpty,
		/// never reaches DamageHandler.
		/// </summary>
		public bool alive {
			get { return nonEmpty && DamageHandler.alive; }
		}

		public bool dead {
			get { return empty || DamageHandler.dead; }
		}

		public bool empty {
			get { return type == EBlockType.None; }
		}

		public bool nonEmpty {
			get { return type != EBlockType.None; }
		}

		/// <summary>
		/// Child cells of a multi-cell object take this value from the parent's block data rather
		/// than from their own.
		/// </summary>
		public bool hasEmptySpaces {
			get {
				if (multipleBlocks != null && multipleBlocks.parentBlock != null) {
					return multipleBlocks.parentBlock.blockData.hasBoxCollider;
				}
				return blockData.hasEmptySpaces;
			}
		}

		public Texture texture {
			get {
				if (multipleBlocks != null && multipleBlocks.parentBlock != null) {
					return multipleBlocks.parentBlock.blockData.texture;
				}
				return blockData.texture;
			}
		}

		public override string ToString() {
			return "Block: " + type + ", local: " + localPosition + ", chunk: " + chunk.position;
		}

		/// <summary>
		/// The chunk collider is removed before the flag is cleared; in the other order the
		/// collider would be left behind. Model, link and damage state are dropped so that a later
		/// SetBlock starts fresh.
		/// </summary>
		public void SetEmpty() {
			if (hasBoxCollider) {
				chunk.RemoveBoxCollider(localPosition);
			}
			type = EBlockType.None;
			blockData = null;
			multipleBlocks = null;
			hasBoxCollider = false;
			gameObjectComponent = null;
			damageHandler = null;
		}

		public void SetBlock(CBlockDataBase pBlockData, SDirectionInfo pDirections, ESource pSource, short pHealth = 0) {
			// The fence index is computed before directions is stored, because
			// ComputeFenceDirection receives pDirections by ref and its result must be what gets
			// kept.
			var fenceDirection = 0;
			if (pBlockData.type == EBlockType.Fence01) {
				fenceDirection = CSingleton<CInGameController>.Instance.world.ComputeFenceDirection(globalPosition, ref pDirections, false);
			}
			directions = pDirections;

			// SetBlockInternal clears the damage handler, so the health assignment below has to
			// come after it.
			SetBlockInternal(pBlockData);

			switch (pBlockData.type) {
				case EBlockType.Torch:
					// Only a user placement derives the tilt from the aimed block; other sources
					// keep the rotation passed in pDirections.
					if (pSource == ESource.User) {
						SetTorchDirection();
					}
					// The light update is queued to the main thread through the thread manager
					// instead of running inline.
					CSingleton<CCraftingDead>.Instance.threadManager.InvokeMain(() => { chunk.AddLight(localPosition); });
					break;
				case EBlockType.Fence01:
					SetFenceDirection(fenceDirection);
					break;
			}
			// A zero health keeps the lazy full-health default, and a Placeholder cell gets no
			// handler here.
			if (pHealth > 0 && type != EBlockType.Placeholder) {
				AssignDamageHandler(pHealth);
			}
		}

		/// <summary>
		/// Changes only type, data and model; directions, the multi-block link and the collider
		/// flag keep their current values.
		/// </summary>
		public void SetBlock(EBlockType pBlockType) {
			SetBlockInternal(CConfigBlocks.GetBlockData(pBlockType));
		}

		private void SetBlockInternal(CBlockDataBase pBlockData) {
			type = pBlockData.type;
			blockData = pBlockData;
			damageHandler = null;
			// Only prefab-based data replaces gameObjectComponent; for any other data the previous
			// component stays.
			var blockDataGameObject = pBlockData as CGameObjectBlockData;
			if (blockDataGameObject != null) {
				gameObjectComponent = blockDataGameObject.gameObjectComponent;
			}
		}

		/// <summary>
		/// Tests back, right, forward, then left, and tilts the torch toward the first neighbour
		/// that is the aimed cell, exists and has no prefab model. For example, aiming at the cell
		/// behind sets blockRotationX to R45. If nothing matches, only the Front facing is applied.
		/// </summary>
		private void SetTorchDirection() {
			var position = globalPosition;
			var inGameController = CSingleton<CInGameController>.Instance;
			var aimedBlockPos = inGameController.handPicker.AimedBlockPos;

			directions.blockDirection = EDirection.Front;

			CBlock block;
			if ((block = inGameController.world.GetBlock(position + CPosition3.back, true)) != null && block.gameObjectComponent == null && !block.hasEmptySpaces && aimedBlockPos == (position + CPosition3.back)) {
				directions.blockRotationX = ERotation.R45;
			} else if ((block = inGameController.world.GetBlock(position + CPosition3.right, true)) != null && block.gameObjectComponent == null && !block.hasEmptySpaces && aimedBlockPos == (position + CPosition3.right)) {
				directions.blockRotationZ = ERotation.R45;
			} else if ((block = inGameController.world.GetBlock(position + CPosition3.forward, true)) != null && block.gameObjectComponent == null && !block.hasEmptySpaces && aimedBlockPos == (position + CPosition3.forward)) {
				directions.blockRotationX = ERotation.R315;
			} else if ((block = inGameController.world.GetBlock(position + CPosition3.left, true)) != null && block.gameObjectComponent == null && aimedBlockPos == (position + CPosition3.left)) {
				directions.blockRotationZ = ERotation.R315;
			}
		}

		/// <summary>
		/// Maps the index from ComputeFenceDirection to a fence model. Any other value, 0 included,
		/// leaves the component that SetBlockInternal took from the block data.
		/// </summary>
		private void SetFenceDirection(int pDirection) {
			switch (pDirection) {
				case 1:
					gameObjectComponent = ((CGameObjectFenceData) blockData).OneSide;
					break;
				case 2:
					gameObjectComponent = ((CGameObjectFenceData) blockData).TwoSide;
					break;
				case 3:
					gameObjectComponent = ((CGameObjectFenceData) blockData).ThreeSide;
					break;
				case 4:
					gameObjectComponent = ((CGameObjectFenceData) blockData).FourSide;
					break;
				case 5:
					gameObjectComponent = ((CGameObjectFenceData) blockData).TwoSide90;
					break;
			}
		}

		public void SetSingleObject() {
			multipleBlocks = null;
		}

		/// <summary>
		/// pParent is the object's first cell, and pNext is the cell that Remove deletes before
		/// this one.
		/// </summary>
		public void SetMultiObject(CBlock pParent, CBlock pNext) {
			multipleBlocks = new CMultipleBlocksData(pParent, pNext);
		}

		private void AssignDamageHandler(short pHealth) {
			damageHandler = ReceiveDamageHandler(pHealth);
		}

		/// <summary>
		/// A child cell reuses the parent's handler, creating it on the parent if needed, so every
		/// cell counts against one shared health and pHealth is ignored. Otherwise the damage type
		/// picks the handler: DamageNone shares one immortal instance, and unlisted types fall back
		/// to the soft handler.
		/// </summary>
		private CDamageHandlerBase ReceiveDamageHandler(short pHealth) {
			if (multipleBlocks != null && multipleBlocks.parentBlock != null) {
				return multipleBlocks.parentBlock.DamageHandler;
			}
			switch (CConfigBlocks.GetDamageType(type)) {
				case EDamageType.DamageWood:
					return new CDamageWoodHandler(pHealth, blockData.maxHealth);
				case EDamageType.DamageHard:
					return new CDamageHardHandler(pHealth, blockData.maxHealth);
				case EDamageType.DamageNone:
					return CDamageImmortalHandler.sharedInstance;
				default:
					return new CDamageSoftHandler(pHealth, blockData.maxHealth);
			}
		}

		/**
		 * Retourne vrai si le bloc a été détruit
		 */
		public bool GetDamage(DamageInfo pDamageInfo, bool pInstantKill = false) {
			// The sound plays before the damage is applied, so it also plays on the hit that
			// destroys the block.
			var damageType = CConfigBlocks.GetDamageType(type);
			CSingleton<CInGameController>.Instance.playerManager.audioHandle.PlaySound(CUtility.ConvertDamageTypeToSound(damageType), false, false);
			if (pInstantKill) {
				DamageHandler.Die();
			} else {
				DamageHandler.Damage(pDamageInfo);
			}
			// Asks the chunk to save after every hit, whether or not the block died.
			chunk.SaveNext();
			if (DamageHandler.dead) {
				// The handler is the whole object's, so the object goes from its first cell.
				(parentBlock ?? this).Remove(ESource.PlayerOrNPC);
				return true;
			}
			return false;
		}

		/**
		 * Detruit le block en appelant la fonction {@link CChunk#RemoveBlock}.
		 * Si mulitples blocks, destruction de chaque sous-blocks.
		 */
		public void Remove(ESource pSource) {
			// Removes the rest of the chain recursively and only then this cell; for a chain
			// parent, A, B the order of removal is B, A, parent.
			if (multipleBlocks != null && multipleBlocks.nextBlock != null) {
				multipleBlocks.nextBlock.Remove(pSource);
			}
			chunk.RemoveBlock(localPosition, pSource);
		}

		/// <summary>
		/// Child cells emit no mesh and only take the parent's box collider. Prefab weapons are
		/// placed as live objects under the chunk, other prefabs copy their mesh into pMeshData,
		/// and everything else builds cube faces. The !hasBoxCollider checks stop rebuilds from
		/// adding duplicate colliders.
		/// </summary>
		public void SetBlockData(CMeshData pMeshData, SNeighboursInfo pChunkNeighbours) {
			if (parentBlock != null) {
				if (parentBlock.blockData.hasBoxCollider && !hasBoxCollider) {
					CreateBoxCollider(true);
				}
			} else if (blockData is CGameObjectBlockData) {
				if (blockData.category == EBlockCategory.Weapon) {
					// The weapon object takes the chunk's layer and is parented without keeping
					// its world position, so localVector places it at this cell in chunk space.
					gameObjectComponent.gameObject.layer = chunk.gameObject.layer;
					gameObjectComponent.transform.SetParent(chunk.transform, false);
					gameObjectComponent.transform.localPosition = localVector;
				} else {
					ImportDataFromModel(pMeshData, blockData.hasMeshCollider);
					if (blockData.hasBoxCollider && !hasBoxCollider) {
						// The block data's mesh-collider flag is passed as the trigger flag of the
						// box collider.
						CreateBoxCollider(blockData.hasMeshCollider);
					}
				}
			} else {
				CreateGraphicsData(pMeshData, pChunkNeighbours);
				if (blockData.hasBoxCollider && !hasBoxCollider) {
					CreateBoxCollider(true);
				}
			}
		}

		private void CreateBoxCollider(bool pHasTrigger) {
			chunk.CreateBoxCollider(x, y, z, pHasTrigger);
			hasBoxCollider = true;
		}

		/// <summary>
		/// Rotates the offset by the facing (90, 180 or 270 degrees about Y) and the tilt, casts it
		/// to a cell, then finds it in this chunk or, one step past an edge, in the matching
		/// neighbour chunk. For example, facing Right turns offset (0,0,1) into (1,0,0). Returns
		/// null for anything further out or for a missing neighbour.
		/// </summary>
		private CBlock GetBlockWithRotation(int offsetX, int offsetY, int offsetZ, SNeighboursInfo pChunkNeighbours) {
			CPosition3 localPos;

			switch (directions.blockDirection) {
				case EDirection.Right:
					localPos = (CPosition3) (Quaternion.Euler(new Vector3((int) directions.blockRotationX, 90, (int) directions.blockRotationZ)) * new Vector3(offsetX, offsetY, offsetZ));
					break;
				case EDirection.Back:
					localPos = (CPosition3) (Quaternion.Euler(new Vector3((int) directions.blockRotationX, 180, (int) directions.blockRotationZ)) * new Vector3(offsetX, offsetY, offsetZ));
					break;
				case EDirection.Left:
					localPos = (CPosition3) (Quaternion.Euler(new Vector3((int) directions.blockRotationX, 270, (int) directions.blockRotationZ)) * new Vector3(offsetX, offsetY, offsetZ));
					break;
				default: {
					// An untilted Front block uses the offset as given, without building a
					// quaternion.
					if (directions.blockRotationX == 0 && directions.blockRotationZ == 0) {
						localPos = new CPosition3(offsetX, offsetY, offsetZ);
					} else {
						localPos = (CPosition3) (Quaternion.Euler(new Vector3((int) directions.blockRotationX, 0, (int) directions.blockRotationZ)) * new Vector3(offsetX, offsetY, offsetZ));
					}
					break;
				}
			}
			localPos.x += x;
			localPos.y += y;
			localPos.z += z;

			if (localPos.x >= 0 && localPos.x < CChunk.SIZE && localPos.y >= 0 && localPos.y < CChunk.SIZE && localPos.z >= 0 && localPos.z < CChunk.SIZE) {
				return chunk.GetBlock(localPos, false);
			} else {
				// Only the first axis that steps out by exactly one is resolved; a missing
				// neighbour chunk fails its test and the method ends with null.
				if (localPos.x == CChunk.SIZE && pChunkNeighbours.right) {
					localPos.x = 0;
					return pChunkNeighbours.right.GetBlock(localPos, false);
				}
				if (localPos.x == -1 && pChunkNeighbours.left) {
					localPos.x = CChunk.SIZE - 1;
					return pChunkNeighbours.left.GetBlock(localPos, false);
				}
				if (localPos.y == CChunk.SIZE && pChunkNeighbours.up) {
					localPos.y = 0;
					return pChunkNeighbours.up.GetBlock(localPos, false);
				}
				if (localPos.y == -1 && pChunkNeighbours.down) {
					localPos.y = CChunk.SIZE - 1;
					return pChunkNeighbours.down.GetBlock(localPos, false);
				}
				if (localPos.z == CChunk.SIZE && pChunkNeighbours.forward) {
					localPos.z = 0;
					return pChunkNeighbours.forward.GetBlock(localPos, false);
				}
				if (localPos.z == -1 && pChunkNeighbours.back) {
					localPos.z = CChunk.SIZE - 1;
					return pChunkNeighbours.back.GetBlock(localPos, false);
				}
			}

			return null;
		}

		/// <summary>
		/// Emits each of the six faces only when it can be seen. A face is visible if the block has
		/// empty spaces, or if its rotated neighbour is missing, empty, has empty spaces, or is
		/// water next to non-water. Water beside water therefore hides the shared face. Light
		/// starts at -1 and is computed once, on the first emitted face. Blocks with empty spaces
		/// also get four diagonal faces.
		/// </summary>
		private void CreateGraphicsData(CMeshData pMeshData, SNeighboursInfo pChunkNeighbours) {
			var blockHasMeshCollider = blockData.hasMeshCollider;
			var blockHasEmptySpaces = hasEmptySpaces;
			var nonTraversalWater = type != EBlockType.Water01;
			var pos = localVector;
			var light = -1.0f;
			CBlock block;
			if (blockHasEmptySpaces || (block = GetBlockWithRotation(0, 1, 0, pChunkNeighbours)) == null || block.type == EBlockType.None || block.hasEmptySpaces || (nonTraversalWater && block.type == EBlockType.Water01)) {
				if (light < 0) {
					light = CUtility.ComputeLight(pos, pMeshData.currentChunkPosition, pMeshData.nearLights);
				}
				directions.textureDirection = EDirection.Up;
				// When the collider geometry matches the render geometry, a single call writes
				// both. Otherwise the render face is written without a collider and a separate
				// collider face is added.
				if (blockData.hasSameColliderGeometry) {
					blockData.FaceDataUp(pos, pMeshData, ref directions, blockHasMeshCollider, light);
				} else {
					blockData.FaceDataUp(pos, pMeshData, ref directions, false, light);
					blockData.FaceDataUpCollider(pos, pMeshData, ref directions, blockHasMeshCollider);
				}
			}
			if (blockHasEmptySpaces || (block = GetBlockWithRotation(0, -1, 0, pChunkNeighbours)) == null || block.type == EBlockType.None || block.hasEmptySpaces || (nonTraversalWater && block.type == EBlockType.Water01)) {
				if (light < 0) {
					light = CUtility.ComputeLight(pos, pMeshData.currentChunkPosition, pMeshData.nearLights);
				}
				directions.textureDirection = EDirection.Down;
				if (blockData.hasSameColliderGeometry) {
					blockData.FaceDataDown(pos, pMeshData, ref directions, blockHasMeshCollider, light);
				} else {
					blockData.FaceDataDown(pos, pMeshData, ref directions, false, light);
					blockData.FaceDataDownCollider(pos, pMeshData, ref directions, blockHasMeshCollider);
				}
			}
			if (blockHasEmptySpaces || (block = GetBlockWithRotation(0, 0, -1, pChunkNeighbours)) == null || block.type == EBlockType.None || block.hasEmptySpaces || (nonTraversalWater && block.type == EBlockType.Water01)) {
				if (light < 0) {
					light = CUtility.ComputeLight(pos, pMeshData.currentChunkPosition, pMeshData.nearLights);
				}
				directions.textureDirection = EDirection.Front;
				if (blockData.hasSameColliderGeometry) {
					blockData.FaceDataNorth(pos, pMeshData, ref directions, blockHasMeshCollider, light);
				} else {
					blockData.FaceDataNorth(pos, pMeshData, ref directions, false, light);
					blockData.FaceDataNorthCollider(pos, pMeshData, ref directions, blockHasMeshCollider);
				}
			}
			if (blockHasEmptySpaces || (block = GetBlockWithRotation(0, 0, 1, pChunkNeighbours)) == null || block.type == EBlockType.None || block.hasEmptySpaces || (nonTraversalWater && block.type == EBlockType.Water01)) {
				if (light < 0) {
					light = CUtility.ComputeLight(pos, pMeshData.currentChunkPosition, pMeshData.nearLights);
				}
				directions.textureDirection = EDirection.Back;
				if (blockData.hasSameColliderGeometry) {
					blockData.FaceDataSouth(pos, pMeshData, ref directions, blockHasMeshCollider, light);
				} else {
					blockData.FaceDataSouth(pos, pMeshData, ref directions, false, light);
					blockData.FaceDataSouthCollider(pos, pMeshData, ref directions, blockHasMeshCollider);
				}
			}
			if (blockHasEmptySpaces || (block = GetBlockWithRotation(1, 0, 0, pChunkNeighbours)) == null || block.type == EBlockType.None || block.hasEmptySpaces || (nonTraversalWater && block.type == EBlockType.Water01)) {
				if (light < 0) {
					light = CUtility.ComputeLight(pos, pMeshData.currentChunkPosition, pMeshData.nearLights);
				}
				directions.textureDirection = EDirection.Right;
				if (blockData.hasSameColliderGeometry) {
					blockData.FaceDataEast(pos, pMeshData, ref directions, blockHasMeshCollider, light);
				} else {
					blockData.FaceDataEast(pos, pMeshData, ref directions, false, light);
					blockData.FaceDataEastCollider(pos, pMeshData, ref directions, blockHasMeshCollider);
				}
			}
			if (blockHasEmptySpaces || (block = GetBlockWithRotation(-1, 0, 0, pChunkNeighbours)) == null || block.type == EBlockType.None || block.hasEmptySpaces || (nonTraversalWater && block.type == EBlockType.Water01)) {
				if (light < 0) {
					light = CUtility.ComputeLight(pos, pMeshData.currentChunkPosition, pMeshData.nearLights);
				}
				directions.textureDirection = EDirection.Left;
				if (blockData.hasSameColliderGeometry) {
					blockData.FaceDataWest(pos, pMeshData, ref directions, blockHasMeshCollider, light);
				} else {
					blockData.FaceDataWest(pos, pMeshData, ref directions, false, light);
					blockData.FaceDataWestCollider(pos, pMeshData, ref directions, blockHasMeshCollider);
				}
			}
			if (blockHasEmptySpaces) {
				if (light < 0) {
					light = CUtility.ComputeLight(pos, pMeshData.currentChunkPosition, pMeshData.nearLights);
				}
				blockData.FaceDataLeftFrontDiagonal(pos, pMeshData, ref directions, blockHasMeshCollider, light);
				blockData.FaceDataLeftBackDiagonal(pos, pMeshData, ref directions, blockHasMeshCollider, light);
				blockData.FaceDataRightFrontDiagonal(pos, pMeshData, ref directions, blockHasMeshCollider, light);
				blockData.FaceDataRightBackDiagonal(pos, pMeshData, ref directions, blockHasMeshCollider, light);
			}
		}

		/// <summary>
		/// Copies the prefab mesh into pMeshData. Each vertex gets any door swing or torch shift,
		/// then a Y rotation by textureDirection, then the block's rotation, then the cell offset.
		/// Triangle indices are shifted past the existing vertices. The collider lists receive the
		/// same data when pHasMeshCollider is set.
		/// </summary>
		private void ImportDataFromModel(CMeshData pMeshData, bool pHasMeshCollider) {
			var mesh = gameObjectComponent.sharedMesh;
			var rotationAroundY = new Vector3(0, CUtility.ConvertDirectionIntoFloat(directions.textureDirection), 0);
			var vertices = mesh.vertices;
			var verticesLength = vertices.Length;
			var triangles = mesh.triangles;
			var meshTriangles = pMeshData.triangles;
			// These counts are read before any vertex is added, so they are this model's base
			// index in the shared lists; with 120 existing vertices, index 0 becomes 120.
			var vertexCount = pMeshData.vertices.Count;
			var colVertexCount = pMeshData.colVertices.Count;
			var trianglesLength = triangles.Length;
			var isOpen = false;
			switch (type) {
				case EBlockType.DoorIron:
				case EBlockType.DoorWood:
				case EBlockType.DoorGold:
				case EBlockType.DoorDia:
					isOpen = IsDoorOpen;
					break;
			}
			var posOffset = gameObjectComponent.posOffset;
			// For models turned sideways, the offset's x and z are swapped, with a sign flip for
			// Front or Back facing, before ComputeOffset applies the facing.
			if (directions.textureDirection == EDirection.Left || directions.textureDirection == EDirection.Right) {
				switch (directions.blockDirection) {
					case EDirection.Left:
					case EDirection.Right:
						posOffset = new Vector3(posOffset.z, posOffset.y, posOffset.x);
						break;
					case EDirection.Front:
					case EDirection.Back:
						posOffset = new Vector3(-posOffset.z, posOffset.y, -posOffset.x);
						break;
				}
			}
			var localPos = localVector + ComputeOffset(posOffset, directions.blockDirection);

			// Création des vertices.
			for (var i = 0; i < verticesLength; i++) {
				var vertex = vertices[i];
				switch (type) {
					case EBlockType.DoorIron:
					case EBlockType.DoorWood:
					case EBlockType.DoorGold:
					case EBlockType.DoorDia: {
						var go = (CGameObjectDoor) gameObjectComponent;
						// An open door rotates each vertex 90 degrees around the prefab pivot,
						// with the sign chosen by textureDirection.
						if (go != null && isOpen) {
							switch (directions.textureDirection) {
								case EDirection.Front:
								case EDirection.Left:
									vertex = CUtility.RotateVectorAroundPivot(vertices[i], go.pivot, CUtility.Rotate(CUtility.rotateYPlus90, directions));
									break;
								case EDirection.Back:
								case EDirection.Right:
									vertex = CUtility.RotateVectorAroundPivot(vertices[i], go.pivot, CUtility.Rotate(-CUtility.rotateYPlus90, directions));
									break;
							}
						}
						break;
					}
					case EBlockType.Torch: {
						// A tilted torch moves a quarter cell toward the neighbour found by
						// SetTorchDirection; R45 on X, set for the block behind, shifts z by
						// -0.25.
						switch (directions.blockRotationZ) {
							case ERotation.R45:
								vertex.x += 0.25f;
								break;
							case ERotation.R315:
								vertex.x -= 0.25f;
								break;
						}
						switch (directions.blockRotationX) {
							case ERotation.R45:
								vertex.z -= 0.25f;
								break;
							case ERotation.R315:
								vertex.z += 0.25f;
								break;
						}
						break;
					}
				}

				vertex = CUtility.RotateVector(vertex, rotationAroundY);
				vertex = CUtility.Rotate(vertex, directions);

				vertex.x += localPos.x;
				vertex.y += localPos.y;
				vertex.z += localPos.z;

				pMeshData.vertices.Add(vertex);
				if (pHasMeshCollider) {
					pMeshData.colVertices.Add(vertex);
				}
			}

			// Création des triangles.
			for (var i = 0; i < trianglesLength; i++) {
				var triangle = triangles[i];
				meshTriangles.Add(triangle + vertexCount);
				if (pHasMeshCollider) {
					pMeshData.colTriangles.Add(triangle + colVertexCount);
				}
			}

			// Torches are lit at full brightness, while other models use the light computed at
			// their cell.
			var light = type != EBlockType.Torch ? CUtility.ComputeLight(localVector, pMeshData.currentChunkPosition, pMeshData.nearLights) : 1.0f;
			pMeshData.AddUVs(mesh.uv, ((CGameObjectBlockData) blockData).UVOffset, false, light);
		}

		/// <summary>
		/// Rotates a model offset for the facing. Back negates it, so (0.5,0,0.25) becomes
		/// (-0.5,0,-0.25). Right swaps x and z, Left swaps and negates them, and other facings keep
		/// the offset unchanged.
		/// </summary>
		private Vector3 ComputeOffset(Vector3 pOffset, EDirection pDirection) {
			switch (pDirection) {
				case EDirection.Left:
					return new Vector3(-pOffset.z, pOffset.y, -pOffset.x);
				case EDirection.Right:
					return new Vector3(pOffset.z, pOffset.y, pOffset.x);
				case EDirection.Back:
					return -pOffset;
				default:
					return pOffset;
			}
		}
	}
}
