// Stand-in for UnityEngine.Networking: only a minimal UnityWebRequest (the game imports the namespace but uses WWW).
namespace UnityEngine.Networking
{
	/// <summary>A web request description; the game does its downloads with WWW.</summary>
	public partial class UnityWebRequest
	{
		public UnityWebRequest(string pUrl)
		{
			url = pUrl;
		}

		public string url { get; set; }

		public static UnityWebRequest Get(string pUri)
		{
			return new UnityWebRequest(pUri);
		}
	}
}
