// Stand-in for the Unity engine: UnityEngine.EventSystems (UIBehaviour, EventSystem, pointer handler
// interfaces and event data). Nothing is rendered, so the pointer is never over a UI object.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}

	/// current is the enabled EventSystem in the scene (set in its OnEnable, like Unity).
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		public bool IsPointerOverGameObject()
		{
			return false;
		}

		public bool IsPointerOverGameObject(int pointerId)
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
