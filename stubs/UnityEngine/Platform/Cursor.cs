// Stand-in for UnityEngine.Cursor: the mouse cursor's lock state and visibility (stored only).
namespace UnityEngine
{
	/// <summary>Cursor state; nothing is shown headless, the values are kept.</summary>
	public static partial class Cursor
	{
		public static CursorLockMode lockState { get; set; }
		public static bool visible { get; set; } = true;
	}

	/// <summary>How the cursor is confined.</summary>
	public enum CursorLockMode
	{
		None = 0,
		Locked = 1
	}
}
