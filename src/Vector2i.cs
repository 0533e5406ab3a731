/*
 * Serializable pair of integer coordinates with component-wise equality and arithmetic, usable as
 * a dictionary key.
 */
using System;

[Serializable]
public struct Vector2i
{
  public int x;
  public int y;
  
  public Vector2i (int x, int y)
  {
    this.x = x;
    this.y = y;
  }
  
  public static readonly Vector2i zero = new Vector2i(0,0);
  public static readonly Vector2i one = new Vector2i(1,1);
  
  public override string ToString ()
  {
    return String.Format("({0},{1})", x, y);
  }
  
  public override bool Equals(object o) {
    // Only another Vector2i can be equal; boxed values of any other type give false.
    return o is Vector2i && this == (Vector2i)o;
  }
  
  public override int GetHashCode ()
  {
    // XOR makes swapped pairs such as (1,2) and (2,1) share a hash; Equals still tells them apart,
    // so only lookup speed is affected.
    return x.GetHashCode() ^ y.GetHashCode();
  }
  
  public static bool operator ==(Vector2i l, Vector2i r)
  {
    return l.x == r.x && l.y == r.y;
  }
  
  public static bool operator !=(Vector2i l, Vector2i r)
  {
    return !(l == r);
  }
  
  public static Vector2i operator +(Vector2i l, Vector2i r)
  {
    return new Vector2i(l.x + r.x, l.y + r.y);
  }

  public static Vector2i operator -(Vector2i l, Vector2i r)
  {
    return new Vector2i(l.x - r.x, l.y - r.y);
  }

  public static Vector2i operator -(Vector2i v)
  {
    return new Vector2i(-v.x, -v.y);
  }
}
