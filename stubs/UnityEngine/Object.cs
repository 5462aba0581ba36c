// Stand-in for Unity's engine (UnityEngine.Object, GameObject, Component, Transform, Behaviour): not the engine,
// only the members the game's scripts call, doing their real work in plain C#.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o == null ? IsNull(this) : ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { Engine.Destroy(o); }

		// Clones a GameObject with its children and components; references inside the tree point to the copies.
		public static T Instantiate<T>(T original) where T : Object {
			var map = new Dictionary<Object, Object>();
			// Only a GameObject can be cloned here, whereas Unity also clones a component together
			// with its GameObject.
			var copy = CloneTree((GameObject)(Object)original, null, map);
			foreach (var o in map.Values) {
				if (o is Component c && !(c is Transform)) Remap(c, map);
			}
			copy.AwakeAll();
			return (T)(Object)copy;
		}

		static GameObject CloneTree(GameObject o, Transform parent, Dictionary<Object, Object> map) {
			// The copy keeps the original's name, where Unity adds "(Clone)".
			var g = new GameObject(o.name);
			g.layer = o.layer;
			g.activeSelf = o.activeSelf;
			var t = g.transform;
			t.localPosition = o.transform.localPosition;
			t.localScale = o.transform.localScale;
			t.localRotation = o.transform.localRotation;
			if (parent != null) t.Attach(parent);
			map[o] = g;
			map[o.transform] = t;
			foreach (var c in o.components) {
				if (c is Transform) continue;
				// The copy is shallow: list and array fields are shared with the original and
				// their elements are not remapped, whereas Unity copies serialized collections.
				var k = (Component)c.MemberwiseClone();
				k.destroyed = false;
				k.gameObject = g;
				if (k is MonoBehaviour m) m.Reset();
				g.components.Add(k);
				Engine.Register(k);
				map[c] = k;
			}
			foreach (Transform child in o.transform) CloneTree(child.gameObject, t, map);
			return g;
		}

		static void Remap(Component c, Dictionary<Object, Object> map) {
			for (var type = c.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component) && type != null; type = type.BaseType) {
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.GetValue(c) is Object v && map.TryGetValue(v, out var n)) f.SetValue(c, n);
				}
			}
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal static List<GameObject> all = new List<GameObject>();
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public int layer;
		public bool activeSelf { get; internal set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			activeSelf = true;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			all.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public bool active { get { return activeSelf; } set { SetActive(value); } }

		public void SetActive(bool value) {
			activeSelf = value;
			if (value) AwakeAll();
		}

		internal void AwakeAll() {
			if (Engine.loading || !activeInHierarchy) return;
			foreach (var c in components.ToArray()) {
				if (c is MonoBehaviour m) m.DoAwake();
			}
			foreach (Transform t in transform) t.gameObject.AwakeAll();
		}

		public T GetComponent<T>() {
			foreach (var c in components) {
				if (c is T t) return t;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component {
			var c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			components.Add(c);
			Engine.Register(c);
			if (c is MonoBehaviour m && !Engine.loading && activeInHierarchy) m.DoAwake();
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) {
			// A message that no component handles is skipped silently, whereas Unity logs an error
			// by default.
			foreach (var c in components.ToArray()) Engine.Call(c, methodName, value);
		}

		public static GameObject Find(string name) {
			foreach (var g in all) {
				if (g.name == name && g.activeInHierarchy) return g;
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class Transform : Component, IEnumerable {
		Transform _parent;
		List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		// Setting the parent keeps the world position, as in Unity.
		public Transform parent {
			get { return _parent; }
			set {
				// Only the world position is kept, whereas Unity also keeps world rotation and
				// scale.
				var world = position;
				Attach(value);
				position = world;
			}
		}

		internal void Attach(Transform p) {
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
		}

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.ToWorld(localPosition); }
			set { localPosition = _parent == null ? value : _parent.ToLocal(value); }
		}

		Vector3 ToWorld(Vector3 p) {
			var r = localPosition + localRotation * Vector3.Scale(localScale, p);
			return _parent == null ? r : _parent.ToWorld(r);
		}

		Vector3 ToLocal(Vector3 p) {
			if (_parent != null) p = _parent.ToLocal(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		/// <summary>
		/// Matches direct children by exact name only, whereas Unity's Find also follows paths such
		/// as "a/b".
		/// </summary>
		public Transform Find(string n) {
			foreach (var t in children) {
				if (t.name == n) return t;
			}
			return null;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
