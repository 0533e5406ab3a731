// Engine stand-in: immediate-mode GUI calls; OnGUI is never called, so these draw nothing.
namespace UnityEngine
{
	public class GUILayoutOption
	{
	}

	public static class GUI
	{
		public static int depth;
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }
		public static void Label(string text, params GUILayoutOption[] options) { }
		/// <summary>
		/// Both ignore their size here, unlike Unity, whose options carry the given width or
		/// height.
		/// </summary>
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}
}
