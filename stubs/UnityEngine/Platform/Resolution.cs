// Stand-in for UnityEngine.Resolution: a screen mode (Screen, owned by the render part, hands these out).
namespace UnityEngine
{
	/// <summary>Screen width, height and refresh rate.</summary>
	public partial struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }

		public override string ToString()
		{
			return width + " x " + height + " @ " + refreshRate + "Hz";
		}
	}
}
