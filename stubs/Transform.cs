// Stand-in for the Unity engine (not the engine): the transform hierarchy and its maths.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 pos = Vector3.zero, scale = Vector3.one;
		Quaternion rot = Quaternion.identity;
		// When this transform last changed, so colliders know when to work out their box again.
		internal int stamp;
		internal static int clock;
		void Touch() { stamp = ++clock; }

		public Vector3 localPosition { get { return pos; } set { if (!Same(pos, value)) { pos = value; Touch(); } } }
		public Quaternion localRotation { get { return rot; } set { if (rot.x != value.x || rot.y != value.y || rot.z != value.z || rot.w != value.w) { rot = value; Touch(); } } }
		public Vector3 localScale { get { return scale; } set { if (!Same(scale, value)) { scale = value; Touch(); } } }
		static bool Same(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		internal int Newest { get { return parentTransform == null ? stamp : Math.Max(stamp, parentTransform.Newest); } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				SetParentKeepingLocal(value);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}
		internal void SetParentKeepingLocal(Transform p)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			Touch();
			Engine.Changed();
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		internal Vector3 lossyScale
		{
			get { Vector3 s = localScale; return parentTransform == null ? s : Vector3.Scale(s, parentTransform.lossyScale); }
		}
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform == null ? v : parentTransform.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
			v = Quaternion.Inverse(localRotation) * (v - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Translate(Vector3 v) { position = position + TransformDirection(v); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }
		public void LookAt(Vector3 target, Vector3 up)
		{
			if (target - position != Vector3.zero) rotation = Quaternion.LookRotation(target - position, up);
		}
		public void LookAt(Transform target) { LookAt(target.position); }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		/// <summary>
		/// Matches a direct child's name only, unlike Unity, whose Transform.Find also follows a
		/// slash-separated path down the hierarchy.
		/// </summary>
		public Transform Find(string n) { return children.Find(c => c.name == n); }
		public Transform FindChild(string n) { return Find(n); }
		// A copy, so a loop may re-parent the children it walks.
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		internal override void CopyFrom(Component source, Func<Object, Object> map)
		{
			Transform t = (Transform)source;
			localPosition = t.localPosition;
			localRotation = t.localRotation;
			localScale = t.localScale;
		}
	}
}
