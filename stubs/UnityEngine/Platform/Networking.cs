// Stand-in for UnityEngine.Networking: an empty UnityWebRequest keeps the namespace (the game imports it but uses WWW).
namespace UnityEngine.Networking
{
	/// <summary>A web request description; the game does its downloads with WWW.</summary>
	public partial class UnityWebRequest
	{
	}
}
