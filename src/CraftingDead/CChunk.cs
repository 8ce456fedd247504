using System.Collections.Generic;
using System.Threading;

using SolvoTix;

using UnityEngine;

namespace CraftingDead
{
	/// <summary>
	/// One chunk of the world: 10 x 10 x 10 block cells whose origin (position, in blocks, a
	/// multiple of 10) is also the position of its GameObject. Component of the chunk prefab, which
	/// carries on its own object a MeshFilter (opaque faces), a MeshRenderer and a MeshCollider, and
	/// on a child a MeshFilter and MeshRenderer for the faces with see-through pixels
	/// (meshFilterTransparent); its layer is Layer.Chunk and its tag Tag.Chunk. Chunk objects are
	/// pooled by CChunkRecycler: Init puts one at a place, Disable empties it.
	/// Block changes are batched through the queues of CWorld: UpdateNext asks for a new mesh,
	/// SaveNext for a save; CWorld works them off a few per frame.
	/// </summary>
	public class CChunk : CMonoBehaviour
	{
		#region Constants
		/// <summary>Cells along each axis.</summary>
		public const int SIZE = 10;
		#endregion Constants

		/// <summary>
		/// Save progress: WantsToSave when a change waits in CWorld.chunksToSave, Saving while the
		/// file is written (possibly on a worker thread, which sets Saved when done).
		/// </summary>
		public enum SaveState
		{
			Saved = 0,
			WantsToSave = 1,
			Saving = 2,
		}

		#region Fields
		[SerializeField, Tooltip("Povinne. Mesh filter pre priehladne steny blokov (na potomkovi)")]
		private MeshFilter meshFilterTransparent = null;

		private MeshFilter meshFilter;
		private MeshCollider meshCollider;
		private Mesh mesh;
		private Mesh meshTransparent;
		private Mesh colliderMesh;

		/// <summary>All cells, [x][y][z]; an empty cell is a block of type None.</summary>
		private CBlock[][][] blocks;
		private readonly Dictionary<CPosition3, BoxCollider> boxColliders = new Dictionary<CPosition3, BoxCollider>(new CPosition3Comparer());
		/// <summary>Torch lights of this chunk by the local cell of their torch.</summary>
		private readonly Dictionary<CPosition3, GameObject> lights = new Dictionary<CPosition3, GameObject>(new CPosition3Comparer());
		private readonly CMeshData meshData = new CMeshData();
		private readonly SNeighboursInfo neighbours = new SNeighboursInfo();
		private CSerializedChunk saveData;
		private bool reduceQueued;
		private int saveStateValue;
		private CWorld worldValue;
		#endregion Fields

		#region Properties
		/// <summary>Origin in blocks; the key in CWorld.currentChunks is position / 10.</summary>
		public CPosition3 position { get; private set; }

		/// <summary>Non-empty cells by local position.</summary>
		public Dictionary<CPosition3, CBlock> currentBlocks { get; private set; }

		/// <summary>The content of this chunk was generated or loaded (saved as the chunk's flag).</summary>
		public bool processed { get; set; }

		/// <summary>The chunk waits for its file to be read; it is neither saved nor recycled meanwhile.</summary>
		public bool needsToLoad { get; set; }

		/// <summary>The chunk waits in CWorld.chunksToUpdate for a new mesh.</summary>
		public bool registeredToUpdate { get; private set; }

		/// <summary>
		/// Written by the saving thread too: its Saved ends only a Saving, so a change asked for
		/// while the file was being written (WantsToSave) is still saved afterwards.
		/// </summary>
		public SaveState saveState
		{
			get { return (SaveState)Volatile.Read(ref saveStateValue); }
			set
			{
				if (value == SaveState.Saved)
				{
					Interlocked.CompareExchange(ref saveStateValue, (int)SaveState.Saved, (int)SaveState.Saving);
				}
				else
				{
					Interlocked.Exchange(ref saveStateValue, (int)value);
				}
			}
		}

		/// <summary>Height of the building anchor above the chunk origin; -1 when the chunk has no building.</summary>
		public short poiY { get; set; }

		/// <summary>Landscape the generator made here; All for chunks read from disk.</summary>
		public EBiomeType biomeType { get; set; }

		/// <summary>The chunk has been meshed since it was placed, so it is shown and can carry NPCs.</summary>
		public bool visible { get; private set; }

		public bool empty
		{
			get { return currentBlocks.Count == 0; }
		}

		/// <summary>A random cell of this chunk, as a world position.</summary>
		public CPosition3 randomPosition
		{
			get
			{
				CPosition3 pos = position;
				pos.x += Random.Range(0, SIZE);
				pos.y += Random.Range(0, SIZE);
				pos.z += Random.Range(0, SIZE);
				return pos;
			}
		}

		/// <summary>
		/// File of the chunk inside the world's folder, "chunk_x,y,z" of its origin; the name
		/// CStorage reads it back by.
		/// </summary>
		public string saveFileName
		{
			get { return "chunk_" + position.x + "," + position.y + "," + position.z; }
		}

		private CWorld world
		{
			get
			{
				if (worldValue == null)
				{
					worldValue = CSingleton<CInGameController>.Instance.world;
				}
				return worldValue;
			}
		}
		#endregion Properties

		#region MonoBehaviour
		private void Awake()
		{
			meshFilter = GetComponent<MeshFilter>();
			meshCollider = GetComponent<MeshCollider>();
			mesh = new Mesh();
			meshTransparent = new Mesh();
			colliderMesh = new Mesh();
			meshFilter.mesh = mesh;
			meshFilterTransparent.mesh = meshTransparent;
			meshCollider.sharedMesh = colliderMesh;

			currentBlocks = new Dictionary<CPosition3, CBlock>(new CPosition3Comparer());
			blocks = new CBlock[SIZE][][];
			for (short x = 0; x < SIZE; x++)
			{
				blocks[x] = new CBlock[SIZE][];
				for (short y = 0; y < SIZE; y++)
				{
					blocks[x][y] = new CBlock[SIZE];
					for (short z = 0; z < SIZE; z++)
					{
						blocks[x][y][z] = new CBlock(this, x, y, z);
					}
				}
			}
			poiY = -1;
			biomeType = EBiomeType.All;
		}
		#endregion MonoBehaviour

		#region Life cycle
		/// <summary>
		/// Puts the (empty) chunk at an origin given in blocks and shows it, with fresh flags: not
		/// processed, nothing to load or save, no building, landscape All until a generator says
		/// otherwise. The camera's culling is told about it.
		/// </summary>
		public void Init(CPosition3 pPosition)
		{
			// Activated first: a chunk that was never active runs its Awake here.
			gameObject.SetActive(true);
			position = pPosition;
			transform.position = pPosition.ToVector3();
			processed = false;
			needsToLoad = false;
			registeredToUpdate = false;
			saveState = SaveState.Saved;
			poiY = -1;
			biomeType = EBiomeType.All;
			visible = false;

			CCameraCulling culling = GetCameraCulling();
			if (culling)
			{
				culling.AddChunk(this);
			}
		}

		/// <summary>
		/// Empties every cell without side effects on the world (no removal events, no save; a save
		/// still pending is dropped), returns the torch lights to their pool, clears the meshes,
		/// leaves the camera's culling and hides the chunk, ready to be pooled.
		/// </summary>
		public void Disable()
		{
			foreach (var light in lights.Values)
			{
				world.ReturnObjectToPool(light);
			}
			lights.Clear();
			foreach (var block in currentBlocks.Values)
			{
				block.SetEmpty();
			}
			currentBlocks.Clear();
			foreach (var boxCollider in boxColliders.Values)
			{
				DestroyBoxCollider(boxCollider);
			}
			boxColliders.Clear();

			mesh.Clear();
			meshTransparent.Clear();
			colliderMesh.Clear();
			meshCollider.sharedMesh = null;
			meshCollider.sharedMesh = colliderMesh;

			CCameraCulling culling = GetCameraCulling();
			if (culling)
			{
				culling.RemoveChunk(this);
			}

			// A pending save would now write the emptied cells over the chunk's file.
			world.chunksToSave.Remove(this);
			Interlocked.Exchange(ref saveStateValue, (int)SaveState.Saved);
			registeredToUpdate = false;
			needsToLoad = false;
			processed = false;
			visible = false;
			poiY = -1;
			gameObject.SetActive(false);
		}

		/// <summary>
		/// The culling of the main camera, which keeps the list of placed chunks; none without a
		/// main camera or without the component on it.
		/// </summary>
		private static CCameraCulling GetCameraCulling()
		{
			Camera camera = Camera.main;
			return camera != null ? camera.GetComponent<CCameraCulling>() : null;
		}
		#endregion Life cycle

		#region Blocks
		public CPosition3 GetLocalBlockPosition(int x, int y, int z)
		{
			return new CPosition3(x - position.x, y - position.y, z - position.z);
		}

		public CPosition3 GetLocalBlockPosition(CPosition3 pGlobalPosition)
		{
			return GetLocalBlockPosition(pGlobalPosition.x, pGlobalPosition.y, pGlobalPosition.z);
		}

		/// <summary>
		/// The block in a local cell; with pOnlyNonEmpty an empty cell gives null, otherwise its
		/// (None) block. A cell outside the chunk gives null.
		/// </summary>
		public CBlock GetBlock(CPosition3 pLocalPosition, bool pOnlyNonEmpty)
		{
			if (!IsInside(pLocalPosition.x, pLocalPosition.y, pLocalPosition.z))
			{
				return null;
			}
			CBlock block = blocks[pLocalPosition.x][pLocalPosition.y][pLocalPosition.z];
			return pOnlyNonEmpty && block.empty ? null : block;
		}

		/// <summary>
		/// The block in a local cell, null when the cell is empty or outside the chunk.
		/// </summary>
		public CBlock GetBlock(int x, int y, int z)
		{
			return GetBlock(new CPosition3(x, y, z), true);
		}

		public bool HasBlockAt(CPosition3 pLocalPosition)
		{
			return GetBlock(pLocalPosition, true) != null;
		}

		/// <summary>
		/// Puts a block into a local cell (an occupied cell is emptied first) and returns it; the
		/// directions come back as the block keeps them (a fence may turn itself). The mesh and the
		/// save are the caller's to ask for.
		/// </summary>
		public CBlock SetBlock(CBlockDataBase pBlockData, CPosition3 pLocalPosition, ref SDirectionInfo pDirectionInfo, ESource pSource, short pHealth)
		{
			CBlock block = blocks[pLocalPosition.x][pLocalPosition.y][pLocalPosition.z];
			if (block.nonEmpty)
			{
				RemoveBlock(pLocalPosition, pSource);
			}
			block.SetBlock(pBlockData, pDirectionInfo, pSource, pHealth);
			pDirectionInfo = block.directions;
			currentBlocks[pLocalPosition] = block;
			return block;
		}

		/// <summary>
		/// Empties a local cell: the world forgets what it kept about the block (bed, door, chest,
		/// fence), a torch's light goes back to the pool, and the chunk (and a neighbour the cell
		/// touches) is meshed again and, unless the change comes from disk, saved. Returns false when
		/// the cell was already empty.
		/// </summary>
		public bool RemoveBlock(CPosition3 pLocalPosition, ESource pSource)
		{
			CBlock block = GetBlock(pLocalPosition, true);
			if (block == null)
			{
				return false;
			}

			EBlockType type = block.type;
			world.OnBlockRemoved(block.globalPosition, type);
			if (type == EBlockType.Torch)
			{
				RemoveLight(pLocalPosition);
			}
			block.SetEmpty();
			currentBlocks.Remove(pLocalPosition);

			UpdateNext();
			UpdateTouchedNeighbours(pLocalPosition);
			switch (pSource)
			{
				case ESource.DiskLoader:
				case ESource.InitDiskLoader:
					break;
				default:
					if (world.gameMode != CCraftingDead.EGameMode.EditorMap)
					{
						SaveNext();
					}
					break;
			}
			return true;
		}

		private static bool IsInside(int x, int y, int z)
		{
			return x >= 0 && x < SIZE && y >= 0 && y < SIZE && z >= 0 && z < SIZE;
		}

		/// <summary>
		/// A cell on the chunk's border shares faces with the neighbour on that side, which must be
		/// meshed again when the cell empties.
		/// </summary>
		private void UpdateTouchedNeighbours(CPosition3 pLocalPosition)
		{
			if (pLocalPosition.x == 0) UpdateNeighbour(CPosition3.left);
			if (pLocalPosition.x == SIZE - 1) UpdateNeighbour(CPosition3.right);
			if (pLocalPosition.y == 0) UpdateNeighbour(CPosition3.down);
			if (pLocalPosition.y == SIZE - 1) UpdateNeighbour(CPosition3.up);
			if (pLocalPosition.z == 0) UpdateNeighbour(CPosition3.back);
			if (pLocalPosition.z == SIZE - 1) UpdateNeighbour(CPosition3.forward);
		}

		private void UpdateNeighbour(CPosition3 pOffset)
		{
			CChunk neighbour = world.GetChunkByChunkPosition(position, pOffset);
			if (neighbour)
			{
				neighbour.UpdateNext();
			}
		}
		#endregion Blocks

		#region Queues
		/// <summary>
		/// Asks CWorld for a new mesh; a chunk waits in the queue only once.
		/// </summary>
		public void UpdateNext()
		{
			if (registeredToUpdate)
			{
				return;
			}
			registeredToUpdate = true;
			world.chunksToUpdate.Enqueue(this);
		}

		/// <summary>
		/// Asks CWorld to save the chunk; a chunk waits in the list only once.
		/// </summary>
		public void SaveNext()
		{
			saveState = SaveState.WantsToSave;
			if (!world.chunksToSave.Contains(this))
			{
				world.chunksToSave.Add(this);
			}
		}

		/// <summary>
		/// Writes the chunk file (on the worker thread when pAsync) and, in a column the world has
		/// generated, records in the column's bits that this height has a file, so the chunk is read
		/// back instead of generated. A chunk in a column not generated yet (a tree or a building
		/// reaching over from a neighbour, a block built at the edge) keeps its file but sets no bit:
		/// a column with bits counts as saved and would never get its landscape, whereas generating
		/// it reads the chunk files first and adds the landscape to them. Generating reads and
		/// builds only up to the landscape's top, so chunks above it that were saved before the
		/// column was generated (tree tops) get their bits with each save of a chunk below them.
		/// </summary>
		public void Save(bool pAsync)
		{
			saveState = SaveState.Saving;
			CSingleton<CCraftingDead>.Instance.storage.SaveChunk(this, world.worldName, world.SupportBinnarySave, !world.EditorLoadMap, pAsync);
			// The map editor's plane is generated whole at the start and registers no columns: each
			// of its columns counts as generated.
			if (world.allProcessedChunks2D.ContainsKey(new CPosition2(position.x / SIZE, position.z / SIZE))
				|| world.gameMode == CCraftingDead.EGameMode.EditorMap)
			{
				world.SetProcessedChunkBit(position);
				for (CPosition3 above = position + CPosition3.up * SIZE; above.y <= world.MaxWorldSizeBlocks.y; above.y += SIZE)
				{
					CChunk chunk = world.GetChunkByChunkPosition(above);
					if (chunk && !chunk.empty)
					{
						world.SetProcessedChunkBit(above);
					}
				}
			}
		}

		/// <summary>
		/// The chunk's save object, made once and reused (it reads the cells when it is written);
		/// its flag p carries processed.
		/// </summary>
		public JsonSerializableBase CreateSaveData()
		{
			bool binnary = world.SupportBinnarySave;
			if (saveData == null || saveData.binnary != binnary)
			{
				saveData = new CSerializedChunk(this, blocks, binnary);
			}
			saveData.p = processed;
			return saveData;
		}
		#endregion Queues

		#region Mesh
		/// <summary>
		/// Builds the chunk's meshes from its blocks: the opaque and the transparent drawn mesh and
		/// the collider mesh, lit by the torches of this chunk and the chunks around it. The first
		/// mesh after Init shows the chunk and wakes the NPCs waiting for it; the collider is then
		/// queued for reduction.
		/// </summary>
		public void UpdateMesh()
		{
			registeredToUpdate = false;

			meshData.Clear();
			meshData.currentChunkPosition = transform.position;
			CollectNearLights(meshData.nearLights);

			neighbours.left = world.GetChunkByChunkPosition(position, CPosition3.left);
			neighbours.right = world.GetChunkByChunkPosition(position, CPosition3.right);
			neighbours.up = world.GetChunkByChunkPosition(position, CPosition3.up);
			neighbours.down = world.GetChunkByChunkPosition(position, CPosition3.down);
			neighbours.forward = world.GetChunkByChunkPosition(position, CPosition3.forward);
			neighbours.back = world.GetChunkByChunkPosition(position, CPosition3.back);

			foreach (CBlock block in currentBlocks.Values)
			{
				block.SetBlockData(meshData, neighbours);
			}

			meshData.FillMesh(mesh);
			meshData.FillTransparentMesh(meshTransparent);
			meshData.FillColliderMesh(colliderMesh);
			// The collider re-reads its mesh only when it is assigned again.
			meshCollider.sharedMesh = null;
			meshCollider.sharedMesh = colliderMesh;

			if (!reduceQueued)
			{
				reduceQueued = true;
				world.chunksToReduceMesh.Enqueue(this);
			}

			if (!visible)
			{
				visible = true;
				CSingleton<CInGameController>.Instance.npcManager.OnChunkLoaded(position);
			}
		}

		/// <summary>
		/// Shrinks the collider mesh: the faces are built with four corners each, so corners shared
		/// by neighbouring faces are merged into one vertex and triangles that collapsed are dropped.
		/// The shape stays the same, with about a quarter of the vertices.
		/// </summary>
		public void ReduceColliderMesh()
		{
			reduceQueued = false;

			Vector3[] vertices = colliderMesh.vertices;
			int[] triangles = colliderMesh.triangles;
			var indexByVertex = new Dictionary<Vector3, int>(vertices.Length);
			var reducedVertices = new List<Vector3>(vertices.Length / 2);
			var remap = new int[vertices.Length];
			for (int i = 0; i < vertices.Length; i++)
			{
				int index;
				if (!indexByVertex.TryGetValue(vertices[i], out index))
				{
					index = reducedVertices.Count;
					reducedVertices.Add(vertices[i]);
					indexByVertex.Add(vertices[i], index);
				}
				remap[i] = index;
			}
			if (reducedVertices.Count == vertices.Length)
			{
				return;
			}

			var reducedTriangles = new List<int>(triangles.Length);
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				int a = remap[triangles[i]];
				int b = remap[triangles[i + 1]];
				int c = remap[triangles[i + 2]];
				if (a == b || b == c || a == c)
				{
					continue;
				}
				reducedTriangles.Add(a);
				reducedTriangles.Add(b);
				reducedTriangles.Add(c);
			}

			colliderMesh.Clear();
			colliderMesh.SetVertices(reducedVertices);
			colliderMesh.SetTriangles(reducedTriangles, 0);
			colliderMesh.RecalculateNormals();
			meshCollider.sharedMesh = null;
			meshCollider.sharedMesh = colliderMesh;
		}
		#endregion Mesh

		#region Colliders
		/// <summary>
		/// A unit box on the cell (x, y, z), on the chunk's own object: its centre plus the chunk's
		/// position is the block's world position. A trigger only catches rays and triggers; a solid
		/// box (spikes) is bumped into.
		/// </summary>
		public void CreateBoxCollider(int x, int y, int z, bool pHasTrigger)
		{
			CPosition3 local = new CPosition3(x, y, z);
			BoxCollider boxCollider;
			if (boxColliders.TryGetValue(local, out boxCollider))
			{
				DestroyBoxCollider(boxCollider);
			}
			boxCollider = gameObject.AddComponent<BoxCollider>();
			boxCollider.center = new Vector3(x, y, z);
			boxCollider.size = Vector3.one;
			boxCollider.isTrigger = pHasTrigger;
			boxColliders[local] = boxCollider;
		}

		public void RemoveBoxCollider(CPosition3 pLocalPosition)
		{
			BoxCollider boxCollider;
			if (boxColliders.TryGetValue(pLocalPosition, out boxCollider))
			{
				DestroyBoxCollider(boxCollider);
				boxColliders.Remove(pLocalPosition);
			}
		}

		/// <summary>
		/// Disabled at once so rays of this frame miss it; the component goes at the frame's end.
		/// </summary>
		private static void DestroyBoxCollider(BoxCollider pBoxCollider)
		{
			pBoxCollider.enabled = false;
			Destroy(pBoxCollider);
		}
		#endregion Colliders

		#region Lights
		/// <summary>
		/// Lights the torch in a local cell with a pooled light object. Called from the main-thread
		/// queue some time after the torch was placed, so a torch that is gone by then, or already
		/// lit, gets nothing. The light reaches into the chunks around, which are meshed again too.
		/// </summary>
		public void AddLight(CPosition3 pLocalPosition)
		{
			CBlock block = GetBlock(pLocalPosition, true);
			if (block == null || block.type != EBlockType.Torch || lights.ContainsKey(pLocalPosition))
			{
				return;
			}
			lights.Add(pLocalPosition, world.CreateLight(transform.position + pLocalPosition.ToVector3()));
			UpdateWithNeighbours();
		}

		private void RemoveLight(CPosition3 pLocalPosition)
		{
			GameObject light;
			if (lights.TryGetValue(pLocalPosition, out light))
			{
				world.ReturnObjectToPool(light);
				lights.Remove(pLocalPosition);
				UpdateWithNeighbours();
			}
		}

		/// <summary>
		/// World positions of the lights of this chunk and of the 26 chunks around it.
		/// </summary>
		private void CollectNearLights(List<Vector3> pNearLights)
		{
			for (int dx = -1; dx <= 1; dx++)
			{
				for (int dy = -1; dy <= 1; dy++)
				{
					for (int dz = -1; dz <= 1; dz++)
					{
						CChunk chunk = (dx == 0 && dy == 0 && dz == 0) ? this : world.GetChunkByChunkPosition(position, new CPosition3(dx, dy, dz));
						if (!chunk)
						{
							continue;
						}
						foreach (var light in chunk.lights)
						{
							pNearLights.Add(chunk.transform.position + light.Key.ToVector3());
						}
					}
				}
			}
		}

		private void UpdateWithNeighbours()
		{
			for (int dx = -1; dx <= 1; dx++)
			{
				for (int dy = -1; dy <= 1; dy++)
				{
					for (int dz = -1; dz <= 1; dz++)
					{
						CChunk chunk = (dx == 0 && dy == 0 && dz == 0) ? this : world.GetChunkByChunkPosition(position, new CPosition3(dx, dy, dz));
						if (chunk)
						{
							chunk.UpdateNext();
						}
					}
				}
			}
		}
		#endregion Lights
	}
}
