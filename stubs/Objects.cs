// Stand-in for the Unity engine (not the engine): objects, game objects and components, written
// from what the scripts in src/ call. Engine.cs runs them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }
		internal virtual bool Gone { get { return destroyed; } }

		// A destroyed object compares equal to null, as the engine's objects do.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.Gone, bNull = (object)b == null || b.Gone;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Gives the bare name, unlike Unity, whose ToString adds the type in brackets after the
		/// name.
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		public static void Destroy(Object obj) { Engine.DestroyLater(obj, 0); }
		public static void Destroy(Object obj, float t) { Engine.DestroyLater(obj, t); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? ((Component)obj).gameObject;
			while (g.transform.parent != null) g = g.transform.parent.gameObject;
			g.kept = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			List<Component> found = Engine.FindComponents(type);
			return found.Count > 0 ? found[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type) { return Engine.FindComponents(type).ToArray(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, asset, kept;
		readonly Transform ownTransform;
		public string tag { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			tag = "Untagged";
			ownTransform = new Transform();
			Attach(ownTransform);
			Engine.Register(this);
		}

		public Transform transform { get { return ownTransform; } }
		public bool active { get { return activeSelf; } set { activeSelf = value; Engine.Changed(); } }
		internal bool ActiveInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.ActiveInHierarchy); } }

		internal void Attach(Component c) { c.owner = this; components.Add(c); Engine.Changed(); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour) Engine.Wake((MonoBehaviour)c);
			return c;
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false, true); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true, true); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public static GameObject Find(string name)
		{
			// Compares the whole name only, so a path such as "a/b" is matched as a plain name,
			// unlike Unity, where Find also walks slash-separated paths.
			foreach (GameObject g in Engine.LiveObjects()) if (g.name == name) return g;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag no object carries gives an empty array here, even if that tag is not defined,
			// unlike Unity, which throws for an undefined tag.
			return Engine.LiveObjects().FindAll(g => g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		internal override bool Gone { get { return destroyed || owner == null || owner.destroyed; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool active { get { return owner.active; } set { owner.active = value; } }

		public Renderer renderer { get { return owner.renderer; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public Animation animation { get { return owner.animation; } }
		public GUIText guiText { get { return owner.guiText; } }
		public ParticleSystem particleSystem { get { return owner.particleSystem; } }
		public AudioSource audio { get { return owner.audio; } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }

		// What Instantiate copies: public fields of value types, strings, engine objects and
		// arrays of them (arrays as copies); not ArrayList, UnityScript Array or [NonSerialized].
		internal virtual void CopyFrom(Component source, Func<Object, Object> map)
		{
			foreach (FieldInfo f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				// Only public fields are read, unlike Unity's Instantiate, which also copies
				// private fields marked [SerializeField].
				if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || !Copied(f.FieldType)) continue;
				object v = f.GetValue(source);
				if (v is Object) v = map((Object)v);
				else if (v is Array)
				{
					Array a = (Array)((Array)v).Clone();
					for (int i = 0; i < a.Length; i++)
						if (a.GetValue(i) is Object) a.SetValue(map((Object)a.GetValue(i)), i);
					v = a;
				}
				f.SetValue(this, v);
			}
		}
		static bool Copied(Type t)
		{
			if (t.IsArray) t = t.GetElementType();
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public static void print(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
	}
}
