// Engine stand-in: rigidbodies keep the state the code sets; nothing is simulated.
namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f, drag;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic)
				return;
			velocity += mode == ForceMode.VelocityChange ? force : mode == ForceMode.Impulse ? force / mass : mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force * Time.fixedDeltaTime / mass;
		}

		/// <summary>
		/// The position is ignored, unlike Unity, which also adds torque about the centre of mass.
		/// </summary>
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

		public void WakeUp() { }
	}
}
