/*
 * Extension helpers for scene objects, transforms, vectors and collections. Get looks only at
 * direct children, RecChild, Find and FindFirst search the subtree breadth first, and FindParent
 * climbs from the object itself. Each search gives null when nothing matches, except Find<T>,
 * which needs a match. WithParent reparents while keeping local values, and the At, Move and With
 * helpers rewrite one or two components of local position or scale.
 */
using UnityEngine;
using System.Collections.Generic;

public static class SuckLess {
	public static GameObject Get(this GameObject go, string name) {
		Transform t = go.transform.Find(name);
		return t == null ? null : t.gameObject;
	}

	public static T Get<T>(this GameObject go) where T : Component {
		return go.GetComponent<T>();
	}

	public static T Get<T>(this GameObject go, string name) where T : Component {
		GameObject c = Get(go, name);
		if (c == null)
			return null;
		return c.GetComponent<T>();
	}

	public static GameObject RecChild(this GameObject go, string name) {
		Queue<Transform> q = new Queue<Transform>();
		q.Enqueue(go.transform);
		while (q.Count > 0) {
			// The children of each dequeued node are tested before any grandchild, so the
			// shallowest match wins; the root's own name is never tested.
			foreach (Transform t in q.Dequeue()) {
				if (t.name == name)
					return t.gameObject;
				q.Enqueue(t);
			}
		}
		return null;
	}

	public static GameObject Find(this GameObject go, string name) {
		return RecChild(go, name);
	}

	public static GameObject Find(this Component c, string name) {
		return RecChild(c.gameObject, name);
	}

	public static T Find<T>(this GameObject go, string name) where T : Component {
		return RecChild(go, name).GetComponent<T>();
	}

	public static T FindFirst<T>(this GameObject go, string name = null) where T : Component {
		Queue<Transform> q = new Queue<Transform>();
		q.Enqueue(go.transform);
		while (q.Count > 0) {
			Transform t = q.Dequeue();
			// Unlike RecChild, this tests the root too; a null name takes the first T breadth
			// first, and a named node that lacks T does not end the search.
			if (name == null || t.name == name) {
				T c = t.GetComponent<T>();
				if (c != null)
					return c;
			}
			foreach (Transform child in t)
				q.Enqueue(child);
		}
		return null;
	}

	public static T FindParent<T>(this GameObject go) where T : Component {
		for (Transform t = go.transform; t != null; t = t.parent) {
			T c = t.GetComponent<T>();
			if (c != null)
				return c;
		}
		return null;
	}

	public static T Add<T>(this GameObject go) where T : Component {
		return go.AddComponent<T>();
	}

	public static GameObject WithParent(this GameObject child, GameObject parent) {
		// Local values are saved first because setting parent keeps the world position; restoring
		// them keeps the same offsets under the new parent.
		Transform t = child.transform;
		Vector3 pos = t.localPosition;
		Vector3 scale = t.localScale;
		Quaternion rot = t.localRotation;
		t.parent = parent.transform;
		t.localPosition = pos;
		t.localScale = scale;
		t.localRotation = rot;
		return child;
	}

	public static GameObject GrandParent(this GameObject go) {
		// Needs both a parent and a grandparent.
		return go.transform.parent.parent.gameObject;
	}

	public static Vector3 LabelSize(this GameObject go) {
		// relativeSize scaled by the local scale: (3, 1) at scale (20, 20) gives (60, 20, 1).
		Vector2 s = go.GetComponent<UILabel>().relativeSize;
		Vector3 l = go.transform.localScale;
		return new Vector3(s.x * l.x, s.y * l.y, 1);
	}

	public static Vector3 Size(this GameObject go) {
		if (go.GetComponent<UILabel>() != null)
			return LabelSize(go);
		return go.transform.localScale;
	}

	public static Vector3 ScaleBy(this Vector3 a, Vector3 b) {
		return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	}

	public static Vector3 InverseScaleBy(this Vector3 a, Vector3 b) {
		return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
	}

	public static void AtX(this Transform t, float x) {
		Vector3 p = t.localPosition;
		t.localPosition = new Vector3(x, p.y, p.z);
	}

	public static void AtZ(this Transform t, float z) {
		Vector3 p = t.localPosition;
		t.localPosition = new Vector3(p.x, p.y, z);
	}

	public static void AtXY(this Transform t, float x, float y) {
		t.localPosition = new Vector3(x, y, t.localPosition.z);
	}

	public static void MoveY(this Transform t, float dy) {
		Vector3 p = t.localPosition;
		t.localPosition = new Vector3(p.x, p.y + dy, p.z);
	}

	public static void WithW(this Transform t, float w) {
		Vector3 s = t.localScale;
		t.localScale = new Vector3(w, s.y, s.z);
	}

	public static void WithH(this Transform t, float h) {
		Vector3 s = t.localScale;
		t.localScale = new Vector3(s.x, h, s.z);
	}

	/// <summary>
	/// Height comes first but lands in y: WithHW(10, 30) gives scale (30, 10, z).
	/// </summary>
	public static void WithHW(this Transform t, float h, float w) {
		t.localScale = new Vector3(w, h, t.localScale.z);
	}

	public static void WithScale(this Transform t, float x, float y) {
		t.localScale = new Vector3(x, y, t.localScale.z);
	}

	/// <summary>
	/// Multiplies rather than sets: a scale of (2, 4) with h = 0.5 and w = 3 becomes (6, 2).
	/// </summary>
	public static void WithScaleHW(this Transform t, float h, float w) {
		Vector3 s = t.localScale;
		t.localScale = new Vector3(s.x * w, s.y * h, s.z);
	}

	public static Vector3 Lerp(this Vector3 a, float t, Vector3 b) {
		// t is not clamped, so t = 2 from (0, 0, 0) to (1, 0, 0) gives (2, 0, 0).
		return a + (b - a) * t;
	}

	public static bool IsEmpty(this string s) {
		return s == null || s.Length == 0;
	}

	public static bool IsEmpty<T>(this ICollection<T> c) {
		return c == null || c.Count == 0;
	}

	public static T[] Shuffled<T>(this IEnumerable<T> xs) {
		T[] a = new List<T>(xs).ToArray();
		// Fisher–Yates on a copy, so the input is left untouched; j ranges over 0..i because
		// Range's upper bound is exclusive.
		for (int i = a.Length - 1; i > 0; i--) {
			int j = UnityEngine.Random.Range(0, i + 1);
			T t = a[i];
			a[i] = a[j];
			a[j] = t;
		}
		return a;
	}

	public static T Last<T>(this T[] a) {
		// An empty array throws IndexOutOfRangeException.
		return a[a.Length - 1];
	}

	public static T[] ToArray<T>(this T[,] a) {
		int h = a.GetLength(0), w = a.GetLength(1);
		T[] r = new T[h * w];
		// Row-major order: in a 2 × 3 array, a[1, 0] goes to index 3.
		for (int y = 0; y < h; y++)
			for (int x = 0; x < w; x++)
				r[y * w + x] = a[y, x];
		return r;
	}

	public static B[] Map<A, B>(this IEnumerable<A> xs, System.Func<A, B> f) {
		List<B> r = new List<B>();
		foreach (A x in xs)
			r.Add(f(x));
		return r.ToArray();
	}

	public static int Min(int a, int b) {
		return a < b ? a : b;
	}

	public static int Max(int a, int b) {
		return a > b ? a : b;
	}
}
