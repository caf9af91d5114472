// Stand-in for the engine's object model (objects, game objects, components, behaviours and their
// messages, transforms, coroutines): plain replacement so the game scripts run here.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		[NonSerialized] internal bool destroyed_;

		internal virtual bool IsGone { get { return destroyed_; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.IsGone; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsGone; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Engine.Copy(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Copy(original); }
		public static void Destroy(Object o) { Engine.Destroy(o, 0); }
		public static void Destroy(Object o, float seconds) { Engine.Destroy(o, seconds); }
		public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Component c in Engine.components_)
				if (c is T && Engine.Live(c)) found.Add((T)(Object)c);
			return found.ToArray();
		}
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (g != null) g.transform.root.gameObject.persistent_ = true;
		}
	}

	public class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components_ = new List<Component>();
		[NonSerialized] internal bool asset_, persistent_;
		[NonSerialized] internal bool active_ = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			asset_ = Engine.buildingAsset_;
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			transform = rect ? new RectTransform() : new Transform();
			Engine.Attach(this, transform);
			if (!asset_) Engine.objects_.Add(this);
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public bool activeSelf { get { return active_; } }
		public bool activeInHierarchy
		{
			get { return active_ && !destroyed_ && (transform.parent_ == null || transform.parent_.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			if (active_ == value) return;
			active_ = value;
			Engine.Refresh(this);
		}

		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			Engine.Attach(this, c);
			Engine.Born(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public T GetComponent<T>() { return transform.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public void SendMessage(string method) { Engine.Send(this, method, null, false); }
		public void SendMessage(string method, object value) { Engine.Send(this, method, value, true); }

		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.objects_)
				if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObject_;
		[NonSerialized] internal bool awoken_, started_, enabledSent_;
		internal override bool IsGone { get { return destroyed_ || gameObject_ == null || gameObject_.destroyed_; } }

		public GameObject gameObject { get { return gameObject_; } }
		public Transform transform { get { return gameObject_.transform; } }
		public string tag { get { return gameObject_.tag; } set { gameObject_.tag = value; } }
		public new string name { get { return gameObject_.name; } set { gameObject_.name = value; } }

		public T GetComponent<T>()
		{
			foreach (Component c in gameObject_.components_)
				if (c is T && !c.destroyed_) return (T)(object)c;
			return default(T);
		}
		public T GetComponentInChildren<T>()
		{
			if (!gameObject_.activeInHierarchy) return default(T);
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in transform)
			{
				found = child.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Engine.Walk(gameObject_, g =>
			{
				foreach (Component c in g.components_) if (c is T) found.Add((T)(object)c);
			});
			return found.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent_)
			{
				T found = t.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}
		public void SendMessage(string method) { gameObject_.SendMessage(method); }
		public void SendMessage(string method, object value) { gameObject_.SendMessage(method, value); }

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		internal virtual void OnEnableInternal() { }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool enabled_ = true;
		public bool enabled
		{
			get { return enabled_; }
			set
			{
				if (enabled_ == value) return;
				enabled_ = value;
				if (gameObject_ != null) Engine.RefreshOne(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout;
		[NonSerialized] internal readonly List<Coroutine> coroutines_ = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			coroutines_.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine(string method)
		{
			return StartCoroutine((IEnumerator)Engine.Call(this, method, null, false));
		}
		public static void print(object message) { Debug.Log(message); }
	}

	public class Coroutine
	{
		readonly Stack<IEnumerator> stack_ = new Stack<IEnumerator>();
		internal readonly MonoBehaviour owner_;
		float wait_;
		Coroutine waitFor_;
		internal bool done_;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			owner_ = owner;
			if (routine == null) done_ = true;
			else stack_.Push(routine);
		}

		// Runs the routine until its next yield, unless what it waits for is not over yet.
		internal void Step()
		{
			if (wait_ > 0 && (wait_ -= Time.deltaTime) > 0) return;
			if (waitFor_ != null && !waitFor_.done_) return;
			waitFor_ = null;
			while (stack_.Count > 0)
			{
				IEnumerator top = stack_.Peek();
				if (!top.MoveNext()) { stack_.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator) { stack_.Push((IEnumerator)current); continue; }
				if (current is WaitForSeconds) wait_ = ((WaitForSeconds)current).seconds_;
				else if (current is Coroutine) waitFor_ = (Coroutine)current;
				return;
			}
			done_ = true;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds_;
		public WaitForSeconds(float seconds) { seconds_ = seconds; }
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parent_;
		[NonSerialized] internal readonly List<Transform> children_ = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// Adds the parent's world position to the local offset and leaves out the parent's
			// rotation and scale, which Unity applies. Under a rotated or scaled parent, the two
			// give different positions.
			get { return parent_ == null ? localPosition : parent_.position + localPosition; }
			set { localPosition = parent_ == null ? value : value - parent_.position; }
		}
		/// <summary>
		/// Local and world rotation are one field in this stub, so a child's localRotation ignores
		/// its parent. In Unity, localRotation is relative to the parent.
		/// </summary>
		public Quaternion localRotation { get { return rotation; } set { rotation = value; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return eulerAngles; } set { eulerAngles = value; } }
		public Transform parent { get { return parent_; } set { SetParent(value, true); } }
		public Transform root { get { return parent_ == null ? this : parent_.root; } }
		public int childCount { get { return children_.Count; } }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 world = position;
			if (parent_ != null) parent_.children_.Remove(this);
			parent_ = parent;
			if (parent != null) parent.children_.Add(this);
			if (worldPositionStays) position = world;
			Engine.Refresh(gameObject);
		}
		/// <summary>
		/// Only direct children are matched, on their exact name. Unity's Transform.Find also
		/// accepts a path of child names split by '/'.
		/// </summary>
		public Transform Find(string name)
		{
			foreach (Transform t in children_) if (t.gameObject.name == name) return t;
			return null;
		}
		public Transform FindChild(string name) { return Find(name); }
		public IEnumerator GetEnumerator() { return new List<Transform>(children_).GetEnumerator(); }

		public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
		/// <summary>
		/// The offset is added to the local position without the object's rotation, whereas Unity's
		/// Translate without a Space argument moves along the object's own axes.
		/// </summary>
		public void Translate(Vector3 v) { localPosition += v; }
		public void Rotate(Vector3 euler) { rotation = rotation * Quaternion.Euler(euler); }
		public void LookAt(Vector3 target)
		{
			Vector3 d = target - position;
			if (d.magnitude > 0) rotation = Quaternion.FromToRotation(Vector3.forward, d / d.magnitude);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		/// <summary>
		/// The anchored position here is just the local position, while Unity measures it from the
		/// anchors' reference point.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = value; } }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
}
