// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour: the MonoBehaviour base of every UI
// widget, with IsActive().
namespace UnityEngine.EventSystems
{
	/// <summary>Base of the UI widgets.</summary>
	public abstract partial class UIBehaviour : MonoBehaviour
	{
		/// <summary>True when the widget is enabled and its GameObject active in the hierarchy.</summary>
		public virtual bool IsActive()
		{
			return enabled && gameObject.activeInHierarchy;
		}
	}
}
