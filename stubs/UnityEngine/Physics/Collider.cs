// Engine stand-in: colliders and the character controller (boxes, spheres and capsules placed by their transforms).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		internal virtual Physics.Shape GetShape()
		{
			return Physics.Box(transform, Vector3.zero, Vector3.one);
		}

		internal bool Live { get { return this != null && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Physics.Shape GetShape()
		{
			return Physics.Box(transform, center, size);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Physics.Shape GetShape()
		{
			return Physics.Capsule(transform, center, radius, 0f, 1);
		}
	}

	public enum CollisionFlags
	{
		None = 0, Sides = 1, CollidedSides = 1, Above = 2, CollidedAbove = 2, Below = 4, CollidedBelow = 4
	}

	public class ControllerColliderHit
	{
		public CharacterController controller;
		public Collider collider;
		public Vector3 point, normal, moveDirection;
		public float moveLength;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Collision
	{
		public Collider collider;
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public float skinWidth = 0.08f;
		public Vector3 velocity;
		public CollisionFlags collisionFlags;
		Vector3 lastMotion;

		/// <summary>
		/// Unity reports grounded only when the last move touched something below; here any last
		/// move with no upward part also counts.
		/// </summary>
		public bool isGrounded { get { return (collisionFlags & CollisionFlags.Below) != 0 || lastMotion.y <= 0f; } }

		internal override Physics.Shape GetShape()
		{
			return Physics.Capsule(transform, center, radius, height, 1);
		}

		/// <summary>
		/// Moves along x, y and z in turn, checking overlap only where each step ends; Unity's
		/// sweep, step offset and slope limit are not modeled.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			if (!Live)
				return CollisionFlags.None;
			lastMotion = motion;
			collisionFlags = CollisionFlags.None;
			Vector3 start = transform.position;
			List<Collider> solids = new List<Collider>();
			foreach (Collider c in Physics.Colliders())
				if (c.Live && !c.isTrigger && !Physics.Related(c, this))
					solids.Add(c);
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			for (int axis = 0; axis < 3; axis++)
			{
				float d = axis == 0 ? motion.x : axis == 1 ? motion.y : motion.z;
				if (d == 0f)
					continue;
				Vector3 unit = axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward;
				Vector3 before = transform.position, step = unit * d;
				Physics.Shape was = GetShape();
				transform.position = before + step;
				Physics.Shape now = GetShape();
				foreach (Collider c in solids)
				{
					Physics.Shape s = c.GetShape();
					if (!Physics.Overlap(now, s) || Physics.Overlap(was, s))
						continue;
					Vector3 normal = (Physics.Center(was) - Physics.ClosestPoint(s, Physics.Center(was))).normalized;
					collisionFlags |= axis != 1 ? CollisionFlags.Sides : d < 0f ? CollisionFlags.Below : CollisionFlags.Above;
					hits.Add(new ControllerColliderHit { controller = this, collider = c, normal = normal, point = Physics.ClosestPoint(s, Physics.Center(now)), moveDirection = motion.normalized, moveLength = motion.magnitude });
					// a move that goes into what it touches head-on stops; one that meets it aslant slides along it
					transform.position = before + step - normal * Vector3.Dot(step, normal);
					Physics.Shape slid = GetShape();
					if (Vector3.Dot(normal, motion.normalized) < -0.7f || solids.Exists(x => Physics.Overlap(slid, x.GetShape()) && !Physics.Overlap(was, x.GetShape())))
						transform.position = before;
					break;
				}
			}
			velocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
			foreach (ControllerColliderHit hit in hits)
				Physics.Send(gameObject, "OnControllerColliderHit", hit);
			return collisionFlags;
		}
	}
}
