// Stand-in for UnityScript's Array (not the real runtime): a growable list of objects.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();
		public int length { get { return items.Count; } }
		public int Count { get { return items.Count; } }
		public object this[int i] { get { return items[i]; } set { items[i] = value; } }
		public void Push(object o) { items.Add(o); }
		public object Pop() { object o = items[items.Count - 1]; items.RemoveAt(items.Count - 1); return o; }
		public object pop() { return Pop(); }
		public void RemoveAt(int i) { items.RemoveAt(i); }
	}
}
