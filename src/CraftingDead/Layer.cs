/// <summary>
/// Physics layer numbers of the game's objects; each must match the layer the scene and prefab
/// builders put on those objects (GameObject.layer). 0..5 are Unity's built-in layers.
/// Chunk: chunk objects with their mesh and box colliders (and weapon blocks under them).
/// Player: the player's body. NPC: living NPCs. NPCDead: NPCs after death, so that rays and
/// overlaps pass through them. Light: the pooled torch lights.
/// </summary>
public static class Layer
{
	public const int Default = 0;
	public const int Chunk = 8;
	public const int Player = 9;
	public const int NPC = 10;
	public const int NPCDead = 11;
	public const int Light = 12;
}

/// <summary>
/// Layer masks for raycasts, sweeps and overlaps, built from the Layer numbers.
/// </summary>
public static class LayerMasks
{
	/// <summary>The terrain only: the ground check ahead of a walking NPC.</summary>
	public const int Chunk = 1 << Layer.Chunk;

	/// <summary>Everything solid a body can bump into or see: default objects, chunks, the player and living NPCs.</summary>
	public const int Collidable = (1 << Layer.Default) | (1 << Layer.Chunk) | (1 << Layer.Player) | (1 << Layer.NPC);

	/// <summary>Collidable without the player: NPC path rays, which the player must not block.</summary>
	public const int NotPlayer = Collidable & ~(1 << Layer.Player);

	/// <summary>The player and living NPCs: a block cannot be built where one of them stands.</summary>
	public const int Living = (1 << Layer.Player) | (1 << Layer.NPC);

	/// <summary>
	/// The aim of the hand: everything solid except torch lights and the player, from whose eyes
	/// the ray starts.
	/// </summary>
	public const int WithoutLight = Collidable & ~(1 << Layer.Light) & ~(1 << Layer.Player);
}
