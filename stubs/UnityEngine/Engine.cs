// Stand-in for the engine's host loop: scenes, frames, messages, copies, destruction and input, as
// the host program (example/ and the tests) drives it. Plain replacement so the game scripts run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects_ = new List<GameObject>();
		internal static readonly List<Component> components_ = new List<Component>();
		internal static bool buildingAsset_;
		internal static float realTime_;
		static int holding_;
		static readonly List<Component> pending_ = new List<Component>();
		static readonly List<KeyValuePair<string, Action>> scenes_ = new List<KeyValuePair<string, Action>>();
		internal static readonly List<KeyValuePair<string, GameObject>> prefabs_ = new List<KeyValuePair<string, GameObject>>();
		static readonly List<KeyValuePair<Object, float>> delayed_ = new List<KeyValuePair<Object, float>>();
		static readonly List<Object> endOfFrame_ = new List<Object>();
		internal static string pendingLoad_;
		static readonly Dictionary<string, MethodInfo> methods_ = new Dictionary<string, MethodInfo>();

		public static bool Quitting { get; internal set; }

		#region host interface
		public static void AddScene(string name, Action build) { scenes_.Add(new KeyValuePair<string, Action>(name, build)); }

		public static void Load(string name)
		{
			int index = scenes_.FindIndex(s => s.Key == name);
			if (index < 0) throw new ArgumentException("no scene named " + name);
			foreach (GameObject g in objects_.ToArray())
				if (g.transform.parent_ == null && !g.persistent_) DestroyNow(g);
			List<Component> kept = new List<Component>(components_);
			Application.loadedLevel = index;
			Application.loadedLevelName = name;
			Hold();
			scenes_[index].Value();
			Release();
			foreach (Component c in kept)
				if (c is MonoBehaviour && Live(c)) Call(c, "OnLevelWasLoaded", index, true);
		}

		public static GameObject Prefab(string path, Action<GameObject> build)
		{
			buildingAsset_ = true;
			try
			{
				GameObject g = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				build(g);
				prefabs_.Add(new KeyValuePair<string, GameObject>(path, g));
				return g;
			}
			finally { buildingAsset_ = false; }
		}

		public static void Step(float seconds)
		{
			realTime_ += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Input.Next();
			foreach (Component c in components_.ToArray())
			{
				if (!(c is MonoBehaviour) || c.started_ || !Live(c)) continue;
				c.started_ = true;
				IEnumerator routine = Call(c, "Start", null, false) as IEnumerator;
				if (routine != null) ((MonoBehaviour)c).StartCoroutine(routine);
			}
			// FixedUpdate is sent exactly once per Step here, and Physics2D.Simulate gets that
			// same scaled frame delta. In Unity, FixedUpdate and the physics step run on the fixed
			// timestep instead, which can be zero or several times in one frame.
			Broadcast("FixedUpdate");
			Physics2D.Simulate(Time.deltaTime);
			Broadcast("Update");
			foreach (Component c in components_.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null || m.coroutines_.Count == 0) continue;
				if (m.IsGone || !m.gameObject_.activeInHierarchy) { m.coroutines_.Clear(); continue; }
				foreach (Coroutine co in m.coroutines_.ToArray()) co.Step();
				m.coroutines_.RemoveAll(co => co.done_);
			}
			Animator.StepEvents(seconds);
			foreach (Component c in components_.ToArray())
				if (c is Camera && Live(c))
					foreach (Component b in c.gameObject_.components_.ToArray())
						if (b is MonoBehaviour && Live(b)) Call(b, "OnPostRender", null, false);
			for (int i = delayed_.Count - 1; i >= 0; i--)
			{
				float left = delayed_[i].Value - Time.deltaTime;
				if (left > 0) { delayed_[i] = new KeyValuePair<Object, float>(delayed_[i].Key, left); continue; }
				endOfFrame_.Add(delayed_[i].Key);
				delayed_.RemoveAt(i);
			}
			Object[] doomed = endOfFrame_.ToArray();
			endOfFrame_.Clear();
			foreach (Object o in doomed) DestroyNow(o);
			if (pendingLoad_ != null)
			{
				string name = pendingLoad_;
				pendingLoad_ = null;
				Load(name);
			}
		}

		public static void PointerDown(GameObject g)
		{
			foreach (Component c in g.components_.ToArray())
				if (c is IPointerDownHandler && Live(c)) ((IPointerDownHandler)c).OnPointerDown(new PointerEventData());
		}

		public static void PointerUp(GameObject g)
		{
			foreach (Component c in g.components_.ToArray())
				if (c is IPointerUpHandler && Live(c)) ((IPointerUpHandler)c).OnPointerUp(new PointerEventData());
		}

		public static void KeyDown(KeyCode key) { Input.Queue(key); }

		public static void Reset()
		{
			foreach (GameObject g in objects_.ToArray())
				if (g.transform.parent_ == null) DestroyNow(g);
			objects_.Clear();
			components_.Clear();
			pending_.Clear();
			delayed_.Clear();
			endOfFrame_.Clear();
			holding_ = 0;
			pendingLoad_ = null;
			realTime_ = 0;
			Time.timeScale = 1;
			Time.deltaTime = 0;
			Physics2D.gravity = new Vector2(0, -9.81f);
			Physics2D.Forget();
			Quitting = false;
		}
		#endregion

		#region lifecycle
		internal static bool Live(Component c)
		{
			return !c.IsGone && c.awoken_ && c.gameObject_.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabled_);
		}

		static void Broadcast(string method)
		{
			foreach (Component c in components_.ToArray())
				if (c is MonoBehaviour && Live(c)) Call(c, method, null, false);
		}

		internal static void Attach(GameObject g, Component c)
		{
			c.gameObject_ = g;
			g.components_.Add(c);
			if (!g.asset_) components_.Add(c);
		}

		internal static void Born(Component c)
		{
			if (holding_ > 0) pending_.Add(c);
			else RefreshOne(c);
		}

		static void Hold() { holding_++; }

		static void Release()
		{
			if (--holding_ > 0) return;
			Component[] ready = pending_.ToArray();
			pending_.Clear();
			foreach (Component c in ready) RefreshOne(c);
		}

		internal static void Walk(GameObject g, Action<GameObject> action)
		{
			action(g);
			foreach (Transform child in g.transform) Walk(child.gameObject, action);
		}

		internal static void Refresh(GameObject g)
		{
			if (g.asset_ || g.destroyed_) return;
			List<Component> all = new List<Component>();
			Walk(g, o => all.AddRange(o.components_));
			foreach (Component c in all) RefreshOne(c);
		}

		// Awake at the first activation, then OnEnable / OnDisable as the component turns on or off.
		internal static void RefreshOne(Component c)
		{
			if (c.IsGone || c.gameObject_.asset_ || (!c.awoken_ && holding_ > 0)) return;
			bool active = c.gameObject_.activeInHierarchy;
			if (active && !c.awoken_)
			{
				c.awoken_ = true;
				if (c is MonoBehaviour) Call(c, "Awake", null, false);
				if (c.IsGone) return;
			}
			bool on = active && c.awoken_ && (!(c is Behaviour) || ((Behaviour)c).enabled_);
			if (on == c.enabledSent_) return;
			c.enabledSent_ = on;
			if (on) c.OnEnableInternal();
			if (c is MonoBehaviour) Call(c, on ? "OnEnable" : "OnDisable", null, false);
		}
		#endregion

		#region messages
		static MethodInfo Find(Type type, string method)
		{
			string key = type.FullName + ":" + method;
			MethodInfo found;
			if (methods_.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == method && m.GetParameters().Length <= 1) { found = m; break; }
			methods_[key] = found;
			return found;
		}

		internal static object Call(Component c, string method, object value, bool hasValue)
		{
			MethodInfo m = Find(c.GetType(), method);
			if (m == null) return null;
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (value != null && !pt.IsInstanceOfType(value))
					value = pt.IsEnum ? Enum.ToObject(pt, value) : Convert.ChangeType(value, pt);
				args = new object[] { value };
			}
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
				return null;
			}
		}

		internal static void Send(GameObject g, string method, object value, bool hasValue)
		{
			foreach (Component c in g.components_.ToArray())
				if (c is MonoBehaviour && !c.IsGone) Call(c, method, value, hasValue);
		}
		#endregion

		#region copies and destruction
		internal static Object Copy(Object original)
		{
			GameObject source = original is Component ? ((Component)original).gameObject_ : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool asset = buildingAsset_;
			buildingAsset_ = false;
			Hold();
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			buildingAsset_ = asset;
			Release();
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			Transform from = source.transform;
			GameObject g = from is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
			g.tag = source.tag;
			g.layer = source.layer;
			g.active_ = source.active_;
			Transform to = g.transform;
			if (parent != null) { to.parent_ = parent; parent.children_.Add(to); }
			to.localPosition = from.localPosition;
			to.rotation = from.rotation;
			to.localScale = from.localScale;
			if (from is RectTransform) ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
			map[source] = g;
			map[from] = to;
			foreach (Component c in source.components_)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(g, n);
				Born(n);
				map[c] = n;
			}
			foreach (Transform child in from) CopyTree(child.gameObject, to, map);
			return g;
		}

		// Copies what the engine serializes: every field of the engine's own components, and the
		// public or [SerializeField] fields of scripts; references into the copied tree follow it.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour) ((Behaviour)to).enabled_ = ((Behaviour)from).enabled_;
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out mapped) ? mapped : o;
			if (value is Array)
			{
				Array a = (Array)((Array)value).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) list.Add(Remap(item, map));
				return list;
			}
			// Any other reference value comes back as the same instance, such as an instance of a
			// [Serializable] class or a dictionary, so the original and the copy share it. Unity
			// serializes a [Serializable] class by value, which gives the clone its own instance.
			return value;
		}

		internal static void Destroy(Object o, float seconds)
		{
			if (ReferenceEquals(o, null)) return;
			if (seconds > 0) delayed_.Add(new KeyValuePair<Object, float>(o, seconds));
			else endOfFrame_.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed_) return;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (g != null)
			{
				foreach (Transform child in g.transform) DestroyNow(child.gameObject);
				foreach (Component part in g.components_.ToArray()) DestroyNow(part);
				g.destroyed_ = true;
				if (g.transform.parent_ != null) g.transform.parent_.children_.Remove(g.transform);
				objects_.Remove(g);
			}
			else if (c != null)
			{
				// DestroyNow sends only OnDisable here. Unity also calls OnDestroy on each script
				// that is destroyed, and nothing in DestroyNow sends that message.
				if (c.enabledSent_ && c is MonoBehaviour)
				{
					c.enabledSent_ = false;
					Call(c, "OnDisable", null, false);
				}
				c.destroyed_ = true;
				if (!(c is Transform)) c.gameObject_.components_.Remove(c);
				components_.Remove(c);
			}
			else o.destroyed_ = true;
		}
		#endregion
	}
}
