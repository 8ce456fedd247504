/// <summary>
/// Holds tag-name string constants, each equal to its own field name.
/// </summary>
public static class Tag
{
    public const string Arrow   = "Arrow";
    public const string Player  = "Player";
    public const string Chunk   = "Chunk";
    public const string NPC     = "NPC";
    public const string Light   = "Light";
}
