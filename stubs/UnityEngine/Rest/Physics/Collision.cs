// Stand-in for Unity's UnityEngine.Collision (not the real engine).
namespace UnityEngine
{
	public class Collision
	{
		internal Collision(Collider other, Vector3 relativeVelocity, ContactPoint[] contacts)
		{
			collider = other;
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts;
		}

		public Collider collider { get; }

		public Rigidbody rigidbody => collider.attachedRigidbody;

		/// <summary>
		/// Always the collider's transform; Unity prefers the attached rigidbody's transform.
		/// </summary>
		public Transform transform => collider.transform;

		public GameObject gameObject => collider.gameObject;

		public Vector3 relativeVelocity { get; }

		public ContactPoint[] contacts { get; }

		public int contactCount => contacts.Length;

		public ContactPoint GetContact(int index) => contacts[index];
	}
}
