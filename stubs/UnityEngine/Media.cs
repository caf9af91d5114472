// Stand-in for the engine's animation, audio, particle and rendering components: they record what
// the scripts set (no drawing, no sound) and keep the timings the scripts wait on. Plain
// replacement so the game scripts run here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		class AnimationEvent { public string when, method; public float seconds; }

		readonly Dictionary<string, object> parameters_ = new Dictionary<string, object>();
		List<AnimationEvent> events_ = new List<AnimationEvent>();
		[NonSerialized] List<KeyValuePair<string, float>> due_ = new List<KeyValuePair<string, float>>();
		[NonSerialized] bool enabledOnce_;
		public float speed = 1;
		public RuntimeAnimatorController runtimeAnimatorController;
		public string state;

		// What a clip's animation event does: after `seconds` of real frame time from `when` ("" for
		// the first enable, else a trigger or bool name), the object gets SendMessage(method).
		public void AddEvent(string when, float seconds, string method)
		{
			events_.Add(new AnimationEvent { when = when, seconds = seconds, method = method });
		}

		void Fire(string when)
		{
			foreach (AnimationEvent e in events_)
				if (e.when == when) due_.Add(new KeyValuePair<string, float>(e.method, e.seconds));
		}

		internal override void OnEnableInternal()
		{
			if (enabledOnce_) return;
			enabledOnce_ = true;
			Fire("");
		}

		internal static void StepEvents(float seconds)
		{
			foreach (Component c in Engine.components_.ToArray())
			{
				Animator a = c as Animator;
				if (a == null || a.due_.Count == 0 || !Engine.Live(a)) continue;
				List<string> now = new List<string>();
				for (int i = a.due_.Count - 1; i >= 0; i--)
				{
					float left = a.due_[i].Value - seconds;
					if (left > 0) { a.due_[i] = new KeyValuePair<string, float>(a.due_[i].Key, left); continue; }
					now.Insert(0, a.due_[i].Key);
					a.due_.RemoveAt(i);
				}
				foreach (string method in now) a.gameObject.SendMessage(method);
			}
		}

		public static int StringToHash(string name) { return StringComparer.Ordinal.GetHashCode(name); }

		public void SetTrigger(string name) { parameters_[name] = true; Fire(name); }
		public void SetBool(string name, bool value)
		{
			parameters_[name] = value;
			if (value) Fire(name);
		}
		public bool GetBool(string name) { object v; return parameters_.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetFloat(string name, float value) { parameters_[name] = value; }
		public void SetInteger(string name, int value) { parameters_[name] = value; }
		public int GetInteger(string name) { object v; return parameters_.TryGetValue(name, out v) && v is int ? (int)v : 0; }
		public void Play(string name) { state = name; }
		public void Play(string name, int layer, float normalizedTime) { state = name; }
		public void Play(int hash) { state = hash.ToString(); }
	}

	public class AudioClip : Object
	{
		internal float length_;
		internal AudioClip(float length) { length_ = length; }
		public float length { get { return length_; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		[NonSerialized] bool playing_;
		[NonSerialized] float startedAt_;

		public void Play() { playing_ = true; startedAt_ = Engine.realTime_; }
		public void Stop() { playing_ = false; }
		// A clip played once stops at its end; turning loop on afterwards does not start it again.
		public bool isPlaying
		{
			get
			{
				if (playing_ && clip != null && !loop && Engine.realTime_ - startedAt_ >= clip.length) playing_ = false;
				return playing_ && clip != null;
			}
		}
	}

	public class ParticleSystem : Component
	{
		public bool loop;
		public bool enableEmission = true;
		[NonSerialized] bool playing_;
		[NonSerialized] float startedAt_;

		public void Play() { playing_ = true; startedAt_ = Engine.realTime_; }
		public void Stop() { playing_ = false; }
		public bool isPlaying { get { return IsAlive(); } }
		/// <summary>
		/// Here a non-looping system counts as alive for one second of real frame time after Play.
		/// Unity instead uses the system's duration and its particles' lifetimes.
		/// </summary>
		public bool IsAlive() { return playing_ && (loop || Engine.realTime_ - startedAt_ < 1); }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		readonly Dictionary<string, object> properties_ = new Dictionary<string, object>();
		public void SetTexture(string name, Texture2D texture) { properties_[name] = texture; }
		public void SetTextureOffset(string name, Vector2 offset) { properties_[name] = offset; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[NonSerialized] Material material_;
		public Material material { get { return material_ ?? (material_ = new Material()); } set { material_ = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				// Here the first live camera found is returned, whatever its tag. Unity's
				// Camera.main returns only an enabled camera tagged MainCamera.
				foreach (Component c in Engine.components_)
					if (c is Camera && Engine.Live(c)) return (Camera)c;
				return null;
			}
		}

		// One world unit a pixel, the screen centred on the camera.
		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x - Screen.width / 2f + point.x, p.y - Screen.height / 2f + point.y, point.z);
		}
	}
}
