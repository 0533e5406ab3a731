// Engine stand-in: rigidbodies keep the state the code sets; nothing is simulated.
namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f, drag, angularDrag = 0.05f;
		bool sleeping;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic)
				return;
			sleeping = false;
			velocity += mode == ForceMode.VelocityChange ? force : mode == ForceMode.Impulse ? force / mass : mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force * Time.fixedDeltaTime / mass;
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
		}

		public void AddExplosionForce(float force, Vector3 explosionPosition, float radius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 d = transform.position - explosionPosition;
			if (radius > 0f && d.magnitude > radius)
				return;
			AddForce(d.normalized * force * (radius > 0f ? 1f - d.magnitude / radius : 1f), mode);
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (!isKinematic)
				angularVelocity += torque * Time.fixedDeltaTime / mass;
		}

		public void Sleep() { sleeping = true; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }
	}
}
