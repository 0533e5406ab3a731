// Engine stand-in: physics queries against collider shapes, and trigger messages once per frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal struct Shape
		{
			public bool box;
			public Vector3 min, max, a, b;
			public float r;
		}

		/// <summary>
		/// Unlike Unity, which tests the rotated box itself, this stub turns a box into the world
		/// axis-aligned bounds of its eight transformed corners, so a rotated box collides and
		/// casts over a larger volume than its real shape.
		/// </summary>
		internal static Shape Box(Transform t, Vector3 center, Vector3 size)
		{
			Shape s = new Shape { box = true };
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = t.TransformPoint(center + new Vector3((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) * 0.5f);
				s.min = i == 0 ? p : new Vector3(Mathf.Min(s.min.x, p.x), Mathf.Min(s.min.y, p.y), Mathf.Min(s.min.z, p.z));
				s.max = i == 0 ? p : new Vector3(Mathf.Max(s.max.x, p.x), Mathf.Max(s.max.y, p.y), Mathf.Max(s.max.z, p.z));
			}
			return s;
		}

		internal static Shape Capsule(Transform t, Vector3 center, float radius, float height, int direction)
		{
			Vector3 c = t.TransformPoint(center);
			Vector3 ax = t.TransformPoint(center + (direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward)) - c;
			float scale = Mathf.Max((t.TransformPoint(center + Vector3.right) - c).magnitude, Mathf.Max((t.TransformPoint(center + Vector3.up) - c).magnitude, (t.TransformPoint(center + Vector3.forward) - c).magnitude));
			float r = radius * scale, half = Mathf.Max(0f, height * ax.magnitude * 0.5f - r);
			return new Shape { a = c - ax.normalized * half, b = c + ax.normalized * half, r = r };
		}

		static Vector3 OnSegment(Vector3 p, Vector3 a, Vector3 b)
		{
			Vector3 ab = b - a;
			float l = Vector3.Dot(ab, ab);
			return l < 1e-8f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
		}

		internal static Vector3 ClosestPoint(Shape s, Vector3 p)
		{
			if (s.box)
				return new Vector3(Mathf.Clamp(p.x, s.min.x, s.max.x), Mathf.Clamp(p.y, s.min.y, s.max.y), Mathf.Clamp(p.z, s.min.z, s.max.z));
			Vector3 q = OnSegment(p, s.a, s.b);
			return (p - q).magnitude <= s.r ? p : q + (p - q).normalized * s.r;
		}

		static float Distance(Shape s, Vector3 p)
		{
			return s.box ? (p - ClosestPoint(s, p)).magnitude : (p - OnSegment(p, s.a, s.b)).magnitude - s.r;
		}

		internal static Vector3 Center(Shape s)
		{
			return s.box ? (s.min + s.max) * 0.5f : (s.a + s.b) * 0.5f;
		}

		/// <summary>
		/// Unity tests shapes exactly. Here a capsule is tested by sampling up to 65 points along
		/// its segment, and any point within the capsule radius of the other shape counts as
		/// overlap.
		/// </summary>
		internal static bool Overlap(Shape x, Shape y)
		{
			if (x.box && y.box)
				return x.min.x <= y.max.x && y.min.x <= x.max.x && x.min.y <= y.max.y && y.min.y <= x.max.y && x.min.z <= y.max.z && y.min.z <= x.max.z;
			if (x.box)
				return Overlap(y, x);
			int n = Mathf.Min(64, 1 + Mathf.CeilToInt((x.b - x.a).magnitude / Mathf.Max(x.r * 0.5f, 0.01f)));
			for (int i = 0; i <= n; i++)
				if (Distance(y, Vector3.Lerp(x.a, x.b, i / (float)n)) <= x.r)
					return true;
			return false;
		}

		static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, ref float best, ref Vector3 normal)
		{
			Vector3 m = o - c;
			float b = Vector3.Dot(m, d), disc = b * b - Vector3.Dot(m, m) + r * r;
			if (disc < 0f)
				return false;
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0f || t >= best)
				return false;
			best = t;
			normal = (o + d * t - c).normalized;
			return true;
		}

		static bool Cast(Vector3 o, Vector3 d, float radius, Shape s, out float t, out Vector3 normal)
		{
			t = float.PositiveInfinity;
			normal = Vector3.zero;
			if (Distance(s, o) <= radius)
				return false;
			if (s.box)
			{
				float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, lo = { s.min.x - radius, s.min.y - radius, s.min.z - radius }, hi = { s.max.x + radius, s.max.y + radius, s.max.z + radius };
				float tmin = 0f, tmax = float.PositiveInfinity;
				int axis = -1;
				for (int i = 0; i < 3; i++)
				{
					if (Mathf.Abs(dd[i]) < 1e-8f)
					{
						if (oo[i] < lo[i] || oo[i] > hi[i])
							return false;
						continue;
					}
					float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
					if (t1 > t2)
					{
						float tmp = t1; t1 = t2; t2 = tmp;
					}
					if (t1 > tmin)
					{
						tmin = t1;
						axis = i;
					}
					tmax = Mathf.Min(tmax, t2);
					if (tmin > tmax)
						return false;
				}
				if (axis < 0)
					return false;
				t = tmin;
				float sign = dd[axis] > 0f ? -1f : 1f;
				normal = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
				return true;
			}
			float r = s.r + radius;
			bool hit = RaySphere(o, d, s.a, r, ref t, ref normal) | RaySphere(o, d, s.b, r, ref t, ref normal);
			Vector3 u = s.b - s.a, w = o - s.a;
			float len = u.magnitude;
			if (len < 1e-6f)
				return hit;
			u /= len;
			Vector3 dp = d - u * Vector3.Dot(d, u), wp = w - u * Vector3.Dot(w, u);
			float A = Vector3.Dot(dp, dp), B = 2f * Vector3.Dot(dp, wp), C = Vector3.Dot(wp, wp) - r * r, disc = B * B - 4f * A * C;
			if (A < 1e-8f || disc < 0f)
				return hit;
			float tc = (-B - Mathf.Sqrt(disc)) / (2f * A), along = Vector3.Dot(o + d * tc - s.a, u);
			if (tc < 0f || tc >= t || along < 0f || along > len)
				return hit;
			t = tc;
			normal = (o + d * tc - (s.a + u * along)).normalized;
			return true;
		}

		static Collider[] colliders;
		static int collidersFrame = -1;

		// the live colliders, looked up once a frame
		internal static Collider[] Colliders()
		{
			if (collidersFrame != Time.frameCount)
			{
				colliders = Object.FindObjectsOfType<Collider>();
				collidersFrame = Time.frameCount;
			}
			return colliders;
		}

		static List<RaycastHit> CastAll(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction q)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			foreach (Collider c in Colliders())
			{
				if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && q == QueryTriggerInteraction.Ignore))
					continue;
				float t;
				Vector3 n;
				if (Cast(origin, d, radius, c.GetShape(), out t, out n) && t <= maxDistance)
					hits.Add(new RaycastHit { collider = c, distance = t, normal = n, point = origin + d * t - n * radius });
			}
			return hits.OrderBy(h => h.distance).ToList();
		}

		static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
		{
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return First(CastAll(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			RaycastHit hit;
			return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return First(CastAll(origin, direction, radius, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		/// <summary>
		/// Unlike Unity, which sweeps the whole capsule, this stub sphere-casts from up to 33
		/// points spread evenly between point1 and point2 and keeps the nearest hit.
		/// </summary>
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			int n = Mathf.Min(32, 1 + Mathf.CeilToInt((point2 - point1).magnitude / Mathf.Max(radius * 0.5f, 0.01f)));
			for (int i = 0; i <= n; i++)
				hits.AddRange(CastAll(Vector3.Lerp(point1, point2, i / (float)n), direction, radius, maxDistance, layerMask, queryTriggerInteraction));
			return First(hits.OrderBy(h => h.distance).ToList(), out hitInfo);
		}

		internal static bool Related(Collider x, Collider y)
		{
			for (Transform t = x.transform; t != null; t = t.parent)
				if (t == y.transform)
					return true;
			for (Transform t = y.transform; t != null; t = t.parent)
				if (t == x.transform)
					return true;
			return false;
		}

		internal static void Send(GameObject go, string method, object arg)
		{
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				for (Type type = mb.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
				{
					MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == method && (x.GetParameters().Length == 0 || (x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(arg))));
					if (m == null)
						continue;
					m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
					break;
				}
		}

		static void SendPair((Collider, Collider) pair, string method)
		{
			if (pair.Item1.Live && pair.Item2.Live)
			{
				Send(pair.Item1.gameObject, method, pair.Item2);
				Send(pair.Item2.gameObject, method, pair.Item1);
			}
		}

		/// <summary>
		/// Unity's Physics has no Step. Here each call rebuilds the set of trigger pairs, sends
		/// OnTriggerExit for pairs that ended and then OnTriggerEnter or OnTriggerStay, and finally
		/// steps Animator. It never sends collision messages and never moves bodies.
		/// </summary>
		public static void Step()
		{
			Collider[] all = Colliders().Where(c => c.Live).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Collider t in all)
			{
				if (!t.isTrigger)
					continue;
				bool moving = t.attachedRigidbody != null;
				Shape ts = t.GetShape();
				foreach (Collider o in all)
					if (o != t && (moving || o is CharacterController || o.attachedRigidbody != null) && !Related(o, t) && Overlap(ts, o.GetShape()))
						now.Add(RuntimeHelpers.GetHashCode(t) < RuntimeHelpers.GetHashCode(o) ? (t, o) : (o, t));
			}
			foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
				SendPair(pair, "OnTriggerExit");
			foreach (var pair in now)
				SendPair(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			touching = now;
			Animator.Step();
		}
	}
}
