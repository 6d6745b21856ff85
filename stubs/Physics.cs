// Stand-in for the Unity engine (not the engine): plain box physics. Colliders are boxes, bodies
// move by their velocity, and overlapping bounds send the trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public Vector3 size = Vector3.one;
		public bool isTrigger;

		// The world box around the collider's box, turned and scaled with its object.
		Bounds box;
		Vector3 boxSize;
		int boxAt = -1;
		public Bounds bounds
		{
			get
			{
				if (boxAt >= transform.Newest && boxSize == size) return box;
				boxAt = Transform.clock;
				boxSize = size;
				Bounds b = new Bounds(transform.TransformPoint(-size / 2), Vector3.zero);
				for (int i = 1; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? -size.x / 2 : size.x / 2, (i & 2) == 0 ? -size.y / 2 : size.y / 2, (i & 4) == 0 ? -size.z / 2 : size.z / 2)));
				return box = b;
			}
		}

		internal Rigidbody Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody != null) return t.rigidbody;
				return null;
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public bool useGravity = true;
		public float drag;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Reset() { touching.Clear(); }

		internal static void Step()
		{
			foreach (Component c in Engine.FindComponents(typeof(Rigidbody)))
			{
				Rigidbody rb = (Rigidbody)c;
				if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
				rb.velocity *= Math.Max(0, 1 - rb.drag * Time.deltaTime);
				rb.transform.position += rb.velocity * Time.deltaTime;
			}
			List<Component> all = Engine.FindComponents(typeof(Collider));
			Bounds[] boxes = all.ConvertAll(c => ((Collider)c).bounds).ToArray();
			Rigidbody[] bodies = all.ConvertAll(c => ((Collider)c).Body).ToArray();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					if (((object)bodies[i] == null && (object)bodies[j] == null) || bodies[i] == bodies[j] || !boxes[i].Intersects(boxes[j])) continue;
					Collider a = (Collider)all[i], b = (Collider)all[j];
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					now.Add(pair);
					bool first = !touching.Contains(pair);
					if (a.isTrigger || b.isTrigger)
					{
						if (first) Both(a, b, "OnTriggerEnter", x => x);
						Both(a, b, "OnTriggerStay", x => x);
					}
					else if (first) Both(a, b, "OnCollisionEnter", x => new Collision { collider = x });
				}
			touching = now;
		}

		static void Both(Collider a, Collider b, string message, Func<Collider, object> arg)
		{
			if (!a.Gone && !b.Gone) Engine.Send(a.gameObject, message, arg(b), true, false);
			if (!a.Gone && !b.Gone) Engine.Send(b.gameObject, message, arg(a), true, false);
		}

		// The nearest collider whose box the ray enters within the distance; a box that holds the
		// origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			foreach (Component c in Engine.FindComponents(typeof(Collider)))
			{
				Bounds b = ((Collider)c).bounds;
				if (b.Contains(origin)) continue;
				float enter = 0, exit = float.MaxValue;
				Vector3 lo = b.min, hi = b.max;
				float[] o = { origin.x, origin.y, origin.z }, dv = { d.x, d.y, d.z }, l = { lo.x, lo.y, lo.z }, h = { hi.x, hi.y, hi.z };
				bool miss = false;
				for (int k = 0; k < 3 && !miss; k++)
				{
					if (Math.Abs(dv[k]) < 1e-8f) { miss = o[k] < l[k] || o[k] > h[k]; continue; }
					float t1 = (l[k] - o[k]) / dv[k], t2 = (h[k] - o[k]) / dv[k];
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
					miss = enter > exit;
				}
				if (miss || enter > best) continue;
				best = enter;
				hit.collider = (Collider)c;
				hit.distance = enter;
				hit.point = origin + d * enter;
			}
			return hit.collider != null;
		}
	}
}
