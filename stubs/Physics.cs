// Stand-in for the game engine's physics (namespace UnityEngine): bodies move by their velocity,
// drag and gravity each fixed step. It detects no collisions: the host builds a Collision and
// delivers OnCollisionEnter or OnTriggerEnter by SendMessage.
namespace UnityEngine
{
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum PhysicMaterialCombine { Average, Minimum, Multiply, Maximum }

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1, drag;
		public bool useGravity = true, isKinematic, freezeRotation;
		public RigidbodyInterpolation interpolation;

		public void AddForce(Vector3 force) { velocity = velocity + force * (Time.deltaTime / mass); }

		// Pushes away from the point, less with the distance, and not at all past the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 away = transform.position - explosionPosition;
			if (away.magnitude <= explosionRadius)
				AddForce(away.normalized * (explosionForce * (1 - away.magnitude / explosionRadius)));
		}

		internal void Step(float deltaTime)
		{
			if (isKinematic)
				return;
			if (useGravity)
				velocity = velocity + new Vector3(0, -9.81f, 0) * deltaTime;
			velocity = velocity * Mathf.Max(0, 1 - drag * deltaTime);
			transform.position = transform.position + velocity * deltaTime;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public PhysicMaterial material;
		public Bounds bounds { get { return new Bounds { center = transform.position }; } }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public sealed class MeshCollider : Collider
	{
		public bool convex;
	}

	public sealed class CapsuleCollider : Collider
	{
		public int direction = 1;
		public float radius = 0.5f, height = 2;
		public Vector3 center;
	}

	public sealed class PhysicMaterial : Object
	{
		public float bouncyness, dynamicFriction;
		public PhysicMaterialCombine frictionCombine, bounceCombine;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider otherCollider;
	}

	public sealed class Collision
	{
		public ContactPoint[] contacts = new ContactPoint[0];
	}
}
