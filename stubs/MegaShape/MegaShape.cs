// Library replacement: MegaShapes, a path of knots and a follower moved along it by Alpha.
using System.Collections.Generic;
using UnityEngine;

public class MegaShape : MonoBehaviour
{
	public List<Vector3> Knots = new List<Vector3>();
	public bool Closed;

	/// <summary>
	/// MegaShapes follows curved splines, but this stub moves in straight lines between knots, with
	/// alpha as a fraction of their total length.
	/// </summary>
	public Vector3 GetPos(float alpha)
	{
		int count = Knots.Count;
		if (count == 0)
		{
			return transform.position;
		}
		int segments = Closed ? count : count - 1;
		float length = 0f;
		for (int i = 0; i < segments; i++)
		{
			length += Vector3.Distance(Knots[i], Knots[(i + 1) % count]);
		}
		if (length <= 0f)
		{
			return Knots[0];
		}
		float d = (Closed ? Mathf.Repeat(alpha, 1f) : Mathf.Clamp01(alpha)) * length;
		for (int i = 0; i < segments; i++)
		{
			Vector3 a = Knots[i];
			Vector3 b = Knots[(i + 1) % count];
			float l = Vector3.Distance(a, b);
			if (d <= l && l > 0f)
			{
				return Vector3.Lerp(a, b, d / l);
			}
			d -= l;
		}
		return Knots[Closed ? 0 : count - 1];
	}
}

public class MegaShapeTarget
{
	public MegaShape shape;
}

public class MegaShapeFollow : MonoBehaviour
{
	public List<MegaShapeTarget> Targets = new List<MegaShapeTarget>();
	float alpha;

	public float Alpha
	{
		get { return alpha; }
		set
		{
			alpha = value;
			if (enabled && GetTarget(0).shape != null)
			{
				transform.position = GetPos(alpha);
			}
		}
	}

	public MegaShapeTarget GetTarget(int index)
	{
		while (Targets.Count <= index)
		{
			Targets.Add(new MegaShapeTarget());
		}
		return Targets[index];
	}

	public Vector3 GetPos(float alpha)
	{
		MegaShape shape = GetTarget(0).shape;
		return shape != null ? shape.GetPos(alpha) : transform.position;
	}
}
