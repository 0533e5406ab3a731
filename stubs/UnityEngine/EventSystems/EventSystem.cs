// Engine stand-in: the uGUI event system, event data and raycasters.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }

		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}

	public class EventSystem : UIBehaviour
	{
		private static List<EventSystem> systems = new List<EventSystem>();

		public int pixelDragThreshold = 10;
		private GameObject selected;

		public static EventSystem current
		{
			// The last enabled system, where Unity gives the first.
			get { return systems.Count > 0 ? systems[systems.Count - 1] : null; }
		}

		public void SetSelectedGameObject(GameObject go, BaseEventData eventData)
		{
			if (go == selected)
				return;
			// Unlike Unity, no deselect event reaches the old selection.
			selected = go;
			if (go != null)
				ExecuteEvents.Execute(go, eventData, ExecuteEvents.selectHandler);
		}

		protected override void OnEnable()
		{
			systems.Add(this);
		}

		protected override void OnDisable()
		{
			systems.Remove(this);
		}
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }

		public Vector2 delta;
		public InputButton button;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public abstract class BaseRaycaster : UIBehaviour { }

	public class PhysicsRaycaster : BaseRaycaster { }
}
