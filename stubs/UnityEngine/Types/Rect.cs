// Engine stand-in: screen rectangles.
namespace UnityEngine
{
	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x; this.y = y; this.width = width; this.height = height;
		}

		/// <summary>
		/// Read-only here; Unity's Rect.size can also be set.
		/// </summary>
		public Vector2 size { get { return new Vector2(width, height); } }

		public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public override bool Equals(object o) { return o is Rect && (Rect)o == this; }
		public override int GetHashCode() { return (x, y, width, height).GetHashCode(); }
	}
}
