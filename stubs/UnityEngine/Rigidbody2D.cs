// Stand-in for Unity's Rigidbody2D and ForceMode2D (UnityEngine); not Unity's code. Plain integration, no rotation physics beyond spin.
namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		Vector2 force;
		float torque;

		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public float gravityScale { get; set; } = 1f;
		public float mass { get; set; } = 1f;

		public void AddForce(Vector2 f) { AddForce(f, ForceMode2D.Force); }

		public void AddForce(Vector2 f, ForceMode2D mode)
		{
			if (isKinematic) return;
			if (mode == ForceMode2D.Impulse) velocity = velocity + f * (1f / Mass);
			else force = force + f;
		}

		public void AddTorque(float t) { AddTorque(t, ForceMode2D.Force); }

		public void AddTorque(float t, ForceMode2D mode)
		{
			if (isKinematic) return;
			if (mode == ForceMode2D.Impulse) angularVelocity += t / Mass * Mathf.Rad2Deg;
			else torque += t;
		}

		float Mass { get { return mass > 0f ? mass : 1f; } }

		internal void Integrate(float dt)
		{
			if (!isKinematic)
			{
				velocity = velocity + (Physics2D.gravity * gravityScale + force * (1f / Mass)) * dt;
				angularVelocity += torque / Mass * Mathf.Rad2Deg * dt;
			}
			force = Vector2.zero;
			torque = 0f;
			Vector2 v = velocity;
			if (v.x != 0f || v.y != 0f) transform.position = transform.position + new Vector3(v.x * dt, v.y * dt, 0f);
			if (angularVelocity != 0f) transform.rotation = Quaternion.Euler(0f, 0f, angularVelocity * dt) * transform.rotation;
		}
	}
}
