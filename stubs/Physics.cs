// Stand-in for the Unity engine (not the engine): plain box physics. Colliders are boxes, bodies
// move by their velocity, and overlapping bounds send the trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public Vector3 size = Vector3.one, center = Vector3.zero;
		public bool isTrigger;

		// The world box around the collider's box, turned and scaled with its object.
		Bounds box;
		Vector3 boxSize, boxCenter;
		int boxAt = -1;
		public Bounds bounds
		{
			get
			{
				if (boxAt >= transform.Newest && boxSize == size && boxCenter == center) return box;
				boxAt = Transform.clock;
				boxSize = size;
				boxCenter = center;
				Bounds b = new Bounds(transform.TransformPoint(center - size / 2), Vector3.zero);
				for (int i = 1; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -size.x / 2 : size.x / 2, (i & 2) == 0 ? -size.y / 2 : size.y / 2, (i & 4) == 0 ? -size.z / 2 : size.z / 2)));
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
	}

	public struct RaycastHit
	{
		public Collider collider;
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
				// Bodies only move by velocity: nothing pushes overlapping solid colliders apart
				// or stops a body, unlike Unity's physics, which resolves the contact.
				rb.transform.position += rb.velocity * Time.deltaTime;
			}
			List<Component> all = Engine.FindComponents(typeof(Collider));
			Bounds[] boxes = all.ConvertAll(c => ((Collider)c).bounds).ToArray();
			Rigidbody[] bodies = all.ConvertAll(c => ((Collider)c).Body).ToArray();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
			{
				if ((object)bodies[i] == null) continue;
				for (int j = 0; j < all.Count; j++)
				{
					// Each pair once: a body's collider with every collider not earlier and bodied.
					if (j == i || ((object)bodies[j] != null && j < i) || ReferenceEquals(bodies[i], bodies[j]) || !boxes[i].Intersects(boxes[j])) continue;
					Collider a = (Collider)all[Math.Min(i, j)], b = (Collider)all[Math.Max(i, j)];
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					now.Add(pair);
					bool first = !touching.Contains(pair);
					// Only enter and stay triggers and collision enter are sent. Unity also sends
					// OnTriggerExit, OnCollisionStay and OnCollisionExit; this stub never sends
					// them.
					if (a.isTrigger || b.isTrigger)
					{
						if (first) Both(a, b, "OnTriggerEnter", x => x);
						Both(a, b, "OnTriggerStay", x => x);
					}
					else if (first) Both(a, b, "OnCollisionEnter", x => new Collision { collider = x });
				}
			}
			touching = now;
		}

		static void Both(Collider a, Collider b, string message, Func<Collider, object> arg)
		{
			if (!a.Gone && !b.Gone) Engine.Send(a.gameObject, message, arg(b), true, false);
			if (!a.Gone && !b.Gone) Engine.Send(b.gameObject, message, arg(a), true, false);
		}

		// The boxes of every collider, kept while no transform and no object has changed, and filed
		// by the 2x2 columns (x, z) they cover so that a short ray looks only at its own columns.
		static Collider[] rayColliders;
		static Bounds[] rayBoxes;
		static Dictionary<long, List<int>> columns = new Dictionary<long, List<int>>();
		static int rayClock = -1, rayVersion = -1;
		const float Column = 2;

		static long Key(int cx, int cz) { return ((long)cx << 32) ^ (uint)cz; }
		static int Cell(float v) { return (int)Math.Floor(v / Column); }

		static void FileBoxes()
		{
			rayColliders = Engine.FindComponents(typeof(Collider)).ConvertAll(c => (Collider)c).ToArray();
			rayBoxes = Array.ConvertAll(rayColliders, c => c.bounds);
			columns = new Dictionary<long, List<int>>();
			for (int i = 0; i < rayBoxes.Length; i++)
			{
				Vector3 lo = rayBoxes[i].min, hi = rayBoxes[i].max;
				if (float.IsInfinity(lo.x) || float.IsInfinity(hi.x) || hi.x - lo.x > 1000 || hi.z - lo.z > 1000) continue;
				for (int cx = Cell(lo.x); cx <= Cell(hi.x); cx++)
					for (int cz = Cell(lo.z); cz <= Cell(hi.z); cz++)
					{
						List<int> list;
						if (!columns.TryGetValue(Key(cx, cz), out list)) columns[Key(cx, cz)] = list = new List<int>();
						list.Add(i);
					}
			}
			rayClock = Transform.clock;
			rayVersion = Engine.Version;
		}

		// The nearest collider whose box the ray enters within the distance; a box that holds the
		// origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			if (rayClock != Transform.clock || rayVersion != Engine.Version) FileBoxes();
			hit = new RaycastHit();
			Vector3 d = direction.normalized, end = origin + d * maxDistance;
			float best = maxDistance;
			HashSet<int> seen = new HashSet<int>();
			for (int cx = Cell(Math.Min(origin.x, end.x)); cx <= Cell(Math.Max(origin.x, end.x)); cx++)
				for (int cz = Cell(Math.Min(origin.z, end.z)); cz <= Cell(Math.Max(origin.z, end.z)); cz++)
				{
					List<int> list;
					if (!columns.TryGetValue(Key(cx, cz), out list)) continue;
					foreach (int i in list)
					{
						if (!seen.Add(i) || rayBoxes[i].Contains(origin)) continue;
						Vector3 lo = rayBoxes[i].min, hi = rayBoxes[i].max;
						float enter = 0, exit = float.MaxValue;
						if (!Slab(origin.x, d.x, lo.x, hi.x, ref enter, ref exit) || !Slab(origin.y, d.y, lo.y, hi.y, ref enter, ref exit)
							|| !Slab(origin.z, d.z, lo.z, hi.z, ref enter, ref exit) || enter > best) continue;
						best = enter;
						hit.collider = rayColliders[i];
					}
				}
			return (object)hit.collider != null;
		}

		static bool Slab(float o, float d, float lo, float hi, ref float enter, ref float exit)
		{
			if (Math.Abs(d) < 1e-8f) return o >= lo && o <= hi;
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			enter = Math.Max(enter, Math.Min(t1, t2));
			exit = Math.Min(exit, Math.Max(t1, t2));
			return enter <= exit;
		}
	}
}
