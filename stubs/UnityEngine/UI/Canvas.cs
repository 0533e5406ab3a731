// Engine stand-in: canvas, canvas renderer and text anchors (uGUI, namespace UnityEngine).
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	public class CanvasRenderer : Component
	{
		private Color color = Color.white;

		/// <summary>
		/// Only stored; Unity also tints rendered geometry with it.
		/// </summary>
		public void SetColor(Color c)
		{
			color = c;
		}

		public void SetAlpha(float alpha)
		{
			color.a = alpha;
		}

		public float GetAlpha()
		{
			return color.a;
		}
	}
}
