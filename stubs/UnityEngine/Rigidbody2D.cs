// Stand-in for Unity's Rigidbody2D (UnityEngine); not Unity's code. Plain integration, no rotation physics beyond spin.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		Vector2 force;
		float torque;
		float spin;

		public Vector2 velocity { get; set; }
		public bool isKinematic { get; set; }
		public float gravityScale { get; set; } = 1f;

		// A force lasts one step; bodies have unit mass.
		public void AddForce(Vector2 f) { if (!isKinematic) force = force + f; }
		public void AddTorque(float t) { if (!isKinematic) torque += t; }

		internal void Integrate(float dt)
		{
			if (!isKinematic)
			{
				velocity = velocity + (Physics2D.gravity * gravityScale + force) * dt;
				spin += torque * Mathf.Rad2Deg * dt;
			}
			force = Vector2.zero;
			torque = 0f;
			Vector2 v = velocity;
			if (v.x != 0f || v.y != 0f) transform.position = transform.position + new Vector3(v.x * dt, v.y * dt, 0f);
			if (spin != 0f) transform.rotation = Quaternion.Euler(0f, 0f, spin * dt) * transform.rotation;
		}
	}
}
