// Stand-in for the engine's object model (UnityEngine): Object with the engine's null rules,
// GameObject with its own active flag, Component, Behaviour, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		readonly int m_Id = ++s_NextId;
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public int GetInstanceID() { return m_Id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// A destroyed object equals null, as in the engine.
		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object x, Object y) { return IsNull(x) ? IsNull(y) : !IsNull(y) && ReferenceEquals(x, y); }
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode() { return m_Id; }
		internal virtual Object CloneAsset() { return (Object)MemberwiseClone(); }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		// There is one scene, so nothing is unloaded.
		public static void DontDestroyOnLoad(Object target) { }
		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }
		/// <summary>
		/// Only components are searched, so asking for GameObject or any other non-component type
		/// gives null, unlike Unity, which searches every loaded object of that type.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (Component c in Engine.LiveComponents()) {
				if (type.IsInstanceOfType(c) && c.gameObject.active) { return c; }
			}
			return null;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal bool m_Active = true;
		internal bool m_Asset;
		internal readonly List<Component> m_Components = new List<Component>();
		readonly Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.Register(this);
		}

		/// <summary>
		/// Any string is taken as a tag and any int as a layer, unlike Unity, which throws for a
		/// tag that is not defined and rejects a layer outside 0 to 31.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		/// <summary>The object's own flag; in this engine's era a child with its own flag on runs under an inactive parent.</summary>
		public bool active { get { return m_Active; } set { Engine.SetActive(this, value); } }
		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject go in m_Transform.Subtree()) { Engine.SetActive(go, state); }
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) {
				if (type.IsInstanceOfType(c) && c) { return c; }
			}
			return null;
		}
		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components) {
				if (c is T && c) { list.Add((T)c); }
			}
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		/// <summary>Without includeInactive only objects whose own flag is on are searched.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in m_Transform.Subtree()) {
				if (includeInactive || go.m_Active) {
					foreach (Component c in go.m_Components) {
						if (c is T && c) { list.Add((T)c); }
					}
				}
			}
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }
		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className);
			if (t == null) {
				Debug.LogError("AddComponent: no script named " + className);
				return null;
			}
			return AddComponent(t);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, value, options);
		}

		/// <summary>The first object with this name whose own flag is on.</summary>
		public static GameObject Find(string name)
		{
			// Names are compared whole, so a path such as "a/b" finds nothing, unlike Unity, where
			// a name containing '/' is walked down the hierarchy.
			List<GameObject> all = Engine.Objects;
			for (int i = 0; i < all.Count; i++) {
				if (all[i].m_Active && all[i].name == name) { return all[i]; }
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_Started, m_Enabled;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }
		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Collider collider { get { return m_GameObject.collider; } }
		public Camera camera { get { return m_GameObject.camera; } }
		public Animation animation { get { return m_GameObject.animation; } }
		public AudioSource audio { get { return m_GameObject.audio; } }
		public HingeJoint hingeJoint { get { return m_GameObject.GetComponent<HingeJoint>(); } }

		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_GameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }

		internal virtual void CopyFrom(Component src, Dictionary<Object, Object> map)
		{
			foreach (System.Reflection.FieldInfo f in Engine.SerializedFields(GetType())) { f.SetValue(this, Engine.CopyValue(f.GetValue(src), map)); }
		}
		// Hooks for the engine's own components: started/stopped running, and the per-frame step.
		internal virtual void OnEngineEnable(bool enabled) { }
		internal virtual void EngineUpdate() { }
		/// <summary>Whether the engine runs this component's messages now.</summary>
		internal virtual bool IsLive { get { return !m_Destroyed && m_GameObject.m_Active && !m_GameObject.m_Asset; } }
	}

	public class Behaviour : Component
	{
		bool m_EnabledFlag = true;
		public bool enabled { get { return m_EnabledFlag; } set { m_EnabledFlag = value; Engine.UpdateEnabled(this); } }
		internal override bool IsLive { get { return m_EnabledFlag && base.IsLive; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started");
				return null;
			}
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
			return StartCoroutine((IEnumerator)m.Invoke(this, args));
		}
		public void StopAllCoroutines() { Engine.StopCoroutines(m_GameObject, this); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		internal override void CopyFrom(Component src, Dictionary<Object, Object> map)
		{
			Transform t = (Transform)src;
			m_LocalPosition = t.m_LocalPosition;
			m_LocalRotation = t.m_LocalRotation;
			m_LocalScale = t.m_LocalScale;
		}

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		internal Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Matrix4x4 localToWorldMatrix { get { Matrix4x4 m; m.rotation = rotation; m.scale = lossyScale; return m; } }

		internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
		}

		/// <summary>Setting the parent keeps the world pose, as the engine does.</summary>
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if (m_Parent == value) { return; }
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scl = lossyScale;
				if (m_Parent != null) { m_Parent.m_Children.Remove(this); }
				m_Parent = value;
				if (value != null) { value.m_Children.Add(this); }
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				m_LocalScale = new Vector3(ps.x != 0 ? scl.x / ps.x : scl.x, ps.y != 0 ? scl.y / ps.y : scl.y, ps.z != 0 ? scl.z / ps.z : scl.z);
			}
		}
		internal void SetParentLocal(Transform p)
		{
			if (m_Parent != null) { m_Parent.m_Children.Remove(this); }
			m_Parent = p;
			if (p != null) { p.m_Children.Add(this); }
		}

		public int childCount { get { return m_Children.Count; } }
		public int GetChildCount() { return m_Children.Count; }
		public Transform GetChild(int index) { return m_Children[index]; }
		public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }
		/// <summary>A child by name, or a path "a/b" below this transform.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform found = null;
				foreach (Transform c in t.m_Children) {
					if (c.name == part) { found = c; break; }
				}
				if (found == null) { return null; }
				t = found;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		/// <summary>This transform's object and every object below it, depth first.</summary>
		internal List<GameObject> Subtree()
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(list);
			return list;
		}
		void AddSubtree(List<GameObject> list)
		{
			list.Add(m_GameObject);
			foreach (Transform c in m_Children.ToArray()) { c.AddSubtree(list); }
		}

		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle, axis) * rotation; }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up); }
	}
}
