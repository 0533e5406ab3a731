// Engine stand-in: uGUI scrolling, layout and canvas components (state only, no layout).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }

		public RectTransform content;
		public bool horizontal = true;
		public bool vertical = true;
		public MovementType movementType = MovementType.Elastic;
		/// <summary>
		/// Setting this moves nothing, unlike Unity, where it scrolls the content.
		/// </summary>
		public float horizontalNormalizedPosition;
	}

	public class LayoutElement : UIBehaviour
	{
		public float minWidth = -1f;
		public float minHeight = -1f;
	}

	public class CanvasScaler : UIBehaviour
	{
		public float matchWidthOrHeight;
	}

	public class GraphicRaycaster : BaseRaycaster { }
}
