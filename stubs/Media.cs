// Stand-in for the Unity engine (not the engine): drawing, text, animation, sound and particles.
// Nothing is rendered or played: what a screen would show is recorded for the example's `show`,
// and animation changes and sounds are printed.
using System;
using System.Globalization;

namespace UnityEngine
{
	// A blank placeholder texture: a name and a size.
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; name = source.name; }
		public void SetColor(string property, Color c) { if (property == "_Color") color = c; }
	}

	public class Renderer : Component
	{
		public Material material = new Material();
		public bool enabled = true;
		internal override void CopyFrom(Component source, Func<Object, Object> map)
		{
			base.CopyFrom(source, map);
			material = new Material(((Renderer)source).material);
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (Component c in Engine.FindComponents(typeof(Camera)))
					if (((Camera)c).enabled && c.tag == "MainCamera") return (Camera)c;
				return null;
			}
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static void DrawTexture(Rect r, Texture t) { Record("texture " + Name(t), r); }
		public static void Label(Rect r, string text) { Record("label \"" + text + "\"", r); }
		public static void Label(Rect r, Texture t) { Record("label " + Name(t), r); }
		static string Name(Texture t) { return t == null ? "(none)" : t.name; }
		static void Record(string what, Rect r) { Engine.Drawn.Add(what + " at " + r + " colour " + color); }

		// For the example: every shown GUIText, with its place in screen fractions.
		public static System.Collections.Generic.List<string> ShownTexts()
		{
			var lines = new System.Collections.Generic.List<string>();
			foreach (Component c in Engine.FindComponents(typeof(GUIText)))
			{
				GUIText g = (GUIText)c;
				if (!g.enabled) continue;
				Vector3 p = g.transform.position;
				lines.Add(string.Format(CultureInfo.InvariantCulture, "guitext {0} \"{1}\" at ({2:0.##}, {3:0.##}) size {4} {5} {6}",
					g.name, g.text.Replace("\n", "\\n"), p.x, p.y, g.fontSize, g.anchor, g.alignment));
			}
			return lines;
		}
	}

	public enum PlayMode { StopSameLayer, StopAll }

	// Clips are named only; each lasts one second.
	public class Animation : Behaviour
	{
		const float ClipLength = 1;
		string current, lastStarted;
		readonly System.Collections.Generic.List<string> queued = new System.Collections.Generic.List<string>();
		float startTime;

		void Begin(string clip)
		{
			current = clip;
			startTime = Time.time;
			if (clip != lastStarted) Engine.Log("anim " + name + " " + clip);
			lastStarted = clip;
		}
		bool Playing { get { return current != null && Time.time - startTime < ClipLength; } }

		internal void Tick()
		{
			if (current == null || Playing) return;
			current = null;
			if (queued.Count > 0) { Begin(queued[0]); queued.RemoveAt(0); }
		}

		public bool Play(string clip) { queued.Clear(); Begin(clip); return true; }
		public void CrossFade(string clip) { Play(clip); }
		public void CrossFade(string clip, float fadeLength, PlayMode mode) { Play(clip); }
		// A clip asked for again while it is already last in the queue is not queued twice.
		public void PlayQueued(string clip)
		{
			if (!Playing) Begin(clip);
			else if (queued.Count == 0 || queued[queued.Count - 1] != clip) queued.Add(clip);
		}
		public void CrossFadeQueued(string clip) { PlayQueued(clip); }
		public bool IsPlaying(string clip) { return Playing && current == clip; }
	}

	public class AudioClip : Object
	{
		public float length;
		// For the example: a named placeholder clip.
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play() { Engine.Log("sound " + (clip == null ? "(none)" : clip.name)); }
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public int emitted;
		public void Emit(int count) { emitted += count; }
	}
}
