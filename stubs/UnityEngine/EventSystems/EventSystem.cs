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
		protected virtual void OnDestroy() { }
		protected virtual void OnRectTransformDimensionsChange() { }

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
			get { return systems.Count > 0 ? systems[systems.Count - 1] : null; }
		}

		public GameObject currentSelectedGameObject
		{
			get { return selected; }
		}

		public void SetSelectedGameObject(GameObject go)
		{
			SetSelectedGameObject(go, new BaseEventData(this));
		}

		public void SetSelectedGameObject(GameObject go, BaseEventData eventData)
		{
			if (go == selected)
				return;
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

		public Vector2 position;
		public Vector2 delta;
		public Vector2 pressPosition;
		public InputButton button;
		public int pointerId;
		public int clickCount;
		public bool dragging;
		public bool eligibleForClick;
		public bool useDragThreshold = true;
		public GameObject pointerPress;
		public GameObject pointerDrag;
		public GameObject pointerEnter;
		public RaycastResult pointerCurrentRaycast;
		public RaycastResult pointerPressRaycast;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public float distance;
		public Vector3 worldPosition;
		public Vector3 worldNormal;
		public Vector2 screenPosition;
	}

	public abstract class BaseInputModule : UIBehaviour { }

	public class StandaloneInputModule : BaseInputModule { }

	public abstract class BaseRaycaster : UIBehaviour { }

	public class PhysicsRaycaster : BaseRaycaster { }
}
