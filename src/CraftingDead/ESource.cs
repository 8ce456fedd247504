namespace CraftingDead
{
	/// <summary>
	/// Origin of a block operation. CWorld.CreateOneBlock decides by it how the target chunk is found
	/// (DiskLoader and WorldGenerator pass their chunk, the Init sources look it up when none is
	/// given, the rest always look it up), whether a missing chunk is first loaded from disk (tree
	/// and POI sources), whether an occupied cell may be overwritten (CConfigTerrain) and whether the
	/// chunk is saved afterwards (not for the disk sources). The Init sources and RespawnLoader build
	/// columns at once; all others go through the CWorld queues. Never saved, so the numbers are free.
	/// </summary>
	public enum ESource
	{
		/// <summary>Blocks read back from a chunk file; may overwrite, never saved again.</summary>
		DiskLoader,
		/// <summary>Terrain of a queued chunk made by a chunk generator.</summary>
		WorldGenerator,
		/// <summary>Terrain built synchronously while a world starts.</summary>
		InitWorldGenerator,
		/// <summary>Chunk files read synchronously while a world starts.</summary>
		InitDiskLoader,
		/// <summary>Columns built synchronously around a respawn point.</summary>
		RespawnLoader,
		/// <summary>Columns requested by the chunk recycler as the player moves.</summary>
		ChunkRecycler,
		TreeGenerator,
		/// <summary>Buildings (points of interest); may overwrite blocks.</summary>
		PoiGenerator,
		/// <summary>Ground levelled under a building; never creates chunks, replaces only plants.</summary>
		PoiTerrainGenerator,
		/// <summary>Bushes, mushrooms, cacti and other decorations of the generators.</summary>
		BushGenerator,
		/// <summary>The local player acting through the client (door state, respawn tooltip).</summary>
		PlayerClient,
		/// <summary>A block built or destroyed by the player or an NPC (the hand builds with it, so it is PlayerClient).</summary>
		PlayerOrNPC = PlayerClient,
		/// <summary>A block placed by the user's own hand (a torch takes its tilt from the aim).</summary>
		User,
		/// <summary>Start-up request that loads the saved world around the player: read at once.</summary>
		Loader = InitDiskLoader,
		/// <summary>Start-up request for a world that has nothing on disk yet: built at once.</summary>
		Nonloader = InitWorldGenerator,
	}
}
