// Stand-in for the Unity engine: UnityEngine.EventSystems (EventSystem, pointer handler interfaces and
// event data). Nothing is rendered, so the pointer is never over a UI object.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public class PointerEventData
	{
	}

	/// current is the enabled EventSystem in the scene (set in its OnEnable, like Unity).
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; private set; }

		public bool IsPointerOverGameObject()
		{
			return false;
		}

		void OnEnable()
		{
			current = this;
		}

		void OnDisable()
		{
			if (ReferenceEquals(current, this))
			{
				current = null;
			}
		}
	}
}
