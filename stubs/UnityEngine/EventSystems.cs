// Stand-in for the Unity engine's event system: the host sets the UI object under the pointer and
// calls the pointer handlers of the object it presses.
namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current;

		/// <summary>
		/// The UI object under the pointer, set by the host; null away from the UI.
		/// </summary>
		public GameObject pointerOverGameObject;

		public GameObject currentSelectedGameObject => pointerOverGameObject;

		public bool IsPointerOverGameObject (int pointerId) => pointerOverGameObject != null;
	}

	public class PointerEventData
	{
		public PointerEventData (EventSystem eventSystem) { }
	}

	public interface IEventSystemHandler { }

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown (PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp (PointerEventData eventData);
	}

	public class UIBehaviour : MonoBehaviour
	{
		public bool IsActive () => enabled && gameObject.activeInHierarchy;
	}
}
