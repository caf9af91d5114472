// Stand-in for the engine's 2D physics: plain gravity, landing on floors and trigger enter
// messages, no real solver. Plain replacement so the game scripts run here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal virtual Vector2 Size { get { return Vector2.zero; } }
		public Bounds bounds
		{
			// The box is the collider's size around its offset position, with no transform scale
			// or rotation. In Unity, collider bounds follow the object's scale and rotation.
			get { return new Bounds(transform.position + (Vector3)offset, Size); }
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 Size { get { return size; } }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static HashSet<KeyValuePair<Collider2D, Collider2D>> touching_ = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

		internal static void Forget() { touching_.Clear(); }

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y;
		}

		static List<Collider2D> Colliders()
		{
			List<Collider2D> found = new List<Collider2D>();
			foreach (Component c in Engine.components_)
				if (c is Collider2D && Engine.Live(c)) found.Add((Collider2D)c);
			return found;
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
		{
			foreach (Collider2D c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float dx = Math.Max(b.min.x - point.x, Math.Max(0, point.x - b.max.x));
				float dy = Math.Max(b.min.y - point.y, Math.Max(0, point.y - b.max.y));
				if (dx * dx + dy * dy <= radius * radius) return c;
			}
			return null;
		}

		internal static void Simulate(float dt)
		{
			List<Collider2D> colliders = Colliders();
			foreach (Component c in Engine.components_.ToArray())
			{
				Rigidbody2D body = c as Rigidbody2D;
				if (body == null || body.isKinematic || body.IsGone || !body.gameObject.activeInHierarchy) continue;
				body.velocity += gravity * dt;
				Vector2 move = body.velocity * dt;
				Transform root = body.transform;
				root.position += (Vector3)move;
				if (move.y < 0) Land(body, colliders, move.y);
			}
			HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					// Trigger pairs here need no Rigidbody2D on either side, whereas Unity reports
					// trigger contacts only when at least one of the two colliders has one.
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !Overlap(a.bounds, b.bounds)) continue;
					KeyValuePair<Collider2D, Collider2D> pair = new KeyValuePair<Collider2D, Collider2D>(a, b);
					now.Add(pair);
					if (touching_.Contains(pair)) continue;
					if (Engine.Live(a) && Engine.Live(b)) a.gameObject.SendMessage("OnTriggerEnter2D", b);
					if (Engine.Live(a) && Engine.Live(b)) b.gameObject.SendMessage("OnTriggerEnter2D", a);
				}
			touching_ = now;
		}

		// A falling body that sinks into a floor (a solid collider with no body of its own) below
		// it is set back on top of it and stops falling.
		static void Land(Rigidbody2D body, List<Collider2D> colliders, float fall)
		{
			List<Collider2D> own = new List<Collider2D>(body.GetComponentsInChildren<Collider2D>());
			float push = 0;
			foreach (Collider2D mine in own)
			{
				if (mine.isTrigger || !Engine.Live(mine)) continue;
				Bounds a = mine.bounds;
				foreach (Collider2D floor in colliders)
				{
					if (floor.isTrigger || own.Contains(floor) || floor.GetComponent<Rigidbody2D>() != null) continue;
					Bounds b = floor.bounds;
					if (Overlap(a, b) && a.min.y - fall >= b.max.y - 0.001f) push = Math.Max(push, b.max.y - a.min.y);
				}
			}
			if (push <= 0) return;
			body.transform.position += new Vector3(0, push, 0);
			body.velocity = new Vector2(body.velocity.x, 0);
		}
	}
}
