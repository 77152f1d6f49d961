// Stand-in for the engine's physics (UnityEngine). There is no simulation: bodies keep their values
// and move by their velocity (and gravity) each fixed step; contacts come from the host program, and
// a body does not move into what it touches.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool freezeRotation { get; set; }
		public float mass { get; set; } = 1f;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode) {
			case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
			case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
			case ForceMode.Impulse: velocity += force / mass; break;
			default: velocity += force; break;
			}
		}
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void WakeUp() { }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	/// <summary>A contact as the receiving object sees it: the other object, its collider and body.</summary>
	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct JointSpring
	{
		public float spring, damper, targetPosition;
	}

	public struct JointLimits
	{
		public float min, max;
	}

	public class HingeJoint : Component
	{
		public bool useSpring { get; set; }
		public JointSpring spring { get; set; }
		public JointLimits limits { get; set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
	}

	public struct LayerMask
	{
		static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public static int NameToLayer(string layerName)
		{
			if (!s_Names.Contains(layerName)) { s_Names.Add(layerName); }
			return s_Names.IndexOf(layerName);
		}
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
		static readonly List<GameObject[]> s_Enter = new List<GameObject[]>(), s_Held = new List<GameObject[]>(), s_Triggers = new List<GameObject[]>();

		/// <summary>Nothing is hit: there is no collision geometry.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		// Whether the engine would report a contact for this object: active, and its collider on.
		static bool Touchable(GameObject go) { return go && go.active && (go.collider == null || go.collider.enabled); }

		/// <summary>Queues a contact between a and b for the next fixed step; it lasts while one presses into the other.</summary>
		internal static bool Collide(GameObject a, GameObject b, bool trigger)
		{
			if (!Touchable(a) || !Touchable(b)) { return false; }
			(trigger ? s_Triggers : s_Enter).Add(new GameObject[] { a, b });
			return true;
		}

		// Whether self keeps its contact with other: a moving body while it presses into other, coming to rest
		// there (the solver's contact, with friction); a kinematic (paused) one while other does not move either.
		static bool Hold(GameObject self, GameObject other)
		{
			Rigidbody body = self.rigidbody;
			if (body == null || body.isKinematic) { return body != null && (other.rigidbody == null || other.rigidbody.isKinematic); }
			Vector3 fall = body.useGravity ? gravity * Time.fixedDeltaTime : Vector3.zero;
			if (Vector3.Dot(body.velocity + fall, self.transform.position - other.transform.position) >= 0) { return false; }
			body.velocity = -fall;
			return true;
		}

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			// A contact stays (OnCollisionStay) while a body rests on the other, and ends (OnCollisionExit) once they part.
			foreach (GameObject[] p in s_Held.ToArray()) {
				bool stay = Touchable(p[0]) && Touchable(p[1]) && (Hold(p[0], p[1]) | Hold(p[1], p[0]));
				if (!stay) { s_Held.Remove(p); }
				Contact(p, stay ? "OnCollisionStay" : "OnCollisionExit");
			}
			foreach (Component c in Engine.LiveComponents()) {
				Rigidbody body = c as Rigidbody;
				if (body != null && body.IsLive && !body.isKinematic) {
					if (body.useGravity) { body.velocity += gravity * dt; }
					body.position += body.velocity * dt;
				}
			}
			List<GameObject[]> enter = new List<GameObject[]>(s_Enter), triggers = new List<GameObject[]>(s_Triggers);
			s_Enter.Clear();
			s_Triggers.Clear();
			foreach (GameObject[] p in enter) {
				Contact(p, "OnCollisionEnter");
				s_Held.Add(p);
			}
			// An overlap's first step: OnTriggerEnter, then OnTriggerStay.
			foreach (GameObject[] p in triggers) {
				foreach (string message in new string[] { "OnTriggerEnter", "OnTriggerStay" }) {
					if (p[1].collider != null) { p[0].SendMessage(message, p[1].collider, SendMessageOptions.DontRequireReceiver); }
					if (p[0].collider != null) { p[1].SendMessage(message, p[0].collider, SendMessageOptions.DontRequireReceiver); }
				}
			}
		}

		static void Contact(GameObject[] pair, string message)
		{
			for (int i = 0; i < 2; i++) {
				GameObject self = pair[i], other = pair[1 - i];
				if (!self || !other) { continue; }
				Vector3 a = self.transform.position, b = other.transform.position;
				ContactPoint point = new ContactPoint { point = (a + b) * 0.5f, normal = (a - b).normalized };
				Collision collision = new Collision { gameObject = other, contacts = new ContactPoint[] { point } };
				self.SendMessage(message, collision, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
