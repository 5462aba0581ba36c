// Stand-in for Unity's MonoBehaviour, coroutines and frame loop: not the engine. The frame loop (Engine) is
// the stand-in's own call for the start program and the tests: 30 frames a second of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		internal void Reset() { awoken = started = false; }

		internal void DoAwake() {
			if (awoken) return;
			awoken = true;
			Engine.Call(this, "Awake", null);
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null) {
			var m = Engine.Method(GetType(), methodName);
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) {
			foreach (var c in Engine.coroutines) {
				if (c.owner == this && c.name == methodName) c.done = true;
			}
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		internal object wait;
		internal int frame;
		internal float until;
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public static class Engine {
		public const float FrameLength = 1f / 30;
		internal static bool loading;
		internal static List<Component> behaviours = new List<Component>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Object> doomed = new List<Object>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		public static int frame;
		public static bool quitting;

		// Objects made between BeginScene and EndScene form the scene: every Awake runs at EndScene, before any Start.
		public static void BeginScene() { loading = true; }

		public static void EndScene() {
			loading = false;
			foreach (var c in behaviours.ToArray()) {
				if (c is MonoBehaviour m && c.gameObject.activeInHierarchy) m.DoAwake();
			}
		}

		internal static void Register(Component c) {
			if (c is MonoBehaviour) behaviours.Add(c);
		}

		internal static MethodInfo Method(Type t, string name) {
			MethodInfo m;
			if (methods.TryGetValue((t, name), out m)) return m;
			for (var k = t; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType) {
				foreach (var c in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (c.Name == name && c.GetParameters().Length <= 1) { m = c; break; }
				}
			}
			return methods[(t, name)] = m;
		}

		// Calls a message method of a component if it has one; an exception is logged, as Unity does.
		internal static void Call(Component c, string name, object arg) {
			var m = Method(c.GetType(), name);
			if (m == null) return;
			try {
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
			var c = new Coroutine { owner = owner, routine = routine, name = name };
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static void Step(Coroutine c) {
			try {
				if (!c.routine.MoveNext()) { c.done = true; return; }
			} catch (Exception e) {
				c.done = true;
				Debug.LogException(e);
				return;
			}
			c.wait = c.routine.Current;
			c.frame = frame;
			var w = c.wait as WaitForSeconds;
			if (w != null) c.until = Time.time + w.seconds;
		}

		static bool Ready(Coroutine c) {
			if (c.wait is WaitForSeconds) return Time.time >= c.until;
			if (c.wait is Coroutine) return ((Coroutine)c.wait).done;
			// Any other yielded value, WaitForEndOfFrame included, resumes on the next frame,
			// whereas Unity resumes WaitForEndOfFrame at the end of the same frame.
			return frame > c.frame;
		}

		public static void Destroy(Object o) {
			if (o) doomed.Add(o);
		}

		public static void Frame(float dt) {
			frame++;
			Time.time += dt;
			Input.Next();
			for (bool any = true; any; ) {
				any = false;
				foreach (var c in behaviours.ToArray()) {
					var m = (MonoBehaviour)c;
					if (m.started || !Live(m)) continue;
					m.started = any = true;
					Call(m, "Start", null);
				}
			}
			// The loop sends only Start and Update; it never sends LateUpdate, FixedUpdate,
			// OnEnable or OnDisable, unlike Unity.
			foreach (var c in behaviours.ToArray()) {
				if (((MonoBehaviour)c).started && Live(c)) Call(c, "Update", null);
			}
			foreach (var c in coroutines.ToArray()) {
				// Coroutines stop only when their owner is destroyed, whereas Unity also stops
				// them when the owner's GameObject is deactivated.
				if (!c.owner) c.done = true;
				if (!c.done && Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
			while (doomed.Count > 0) {
				var list = doomed.ToArray();
				doomed.Clear();
				foreach (var o in list) Kill(o);
			}
		}

		static bool Live(Component c) {
			return c && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy;
		}

		static void Kill(Object o) {
			if (o.destroyed) return;
			var g = o as GameObject;
			if (g != null) {
				foreach (Transform t in g.transform) Kill(t.gameObject);
				foreach (var c in g.components.ToArray()) Kill(c);
				g.transform.Attach(null);
				GameObject.all.Remove(g);
			} else {
				var c = (Component)o;
				// Only OnDestroy is sent, whereas Unity first sends OnDisable to an enabled
				// behaviour.
				Call(c, "OnDestroy", null);
				c.gameObject.components.Remove(c);
				behaviours.Remove(c);
			}
			o.destroyed = true;
		}

		public static void Run(float seconds) {
			for (float t = 0; t < seconds - 1e-4f && !quitting; t += FrameLength) Frame(FrameLength);
		}

		public static void PressKey(string key) { Input.Press(key); }

		public static void ApplicationPause(bool pause) {
			foreach (var c in behaviours.ToArray()) Call(c, "OnApplicationPause", pause);
		}
	}
}
