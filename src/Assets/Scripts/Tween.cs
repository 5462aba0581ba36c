/*
 * Tween starts timing in Start and calls run with progress dt, which is elapsed time divided by
 * length. Once dt exceeds 1, it calls run(1), then onFinnish, then destroys itself.
 */
using UnityEngine;
using System;

public class Tween<T> : MonoBehaviour {
	public string description="Tween";

	public float length = 1;

	public Action<float> run = delegate {};
	public Action onFinnish = delegate {};

	private float start;

	public Func<float, T, T, T> interpolate;
	public T from;
	public T to;

	public Tween<T> Do(string d) {
		description = d;
		return this;
	}

	public Tween<T> OnFinish(Action f) {
		onFinnish = f;
		return this;
	}

	// Use this for initialization
	void Start () {
		start = Time.time;
	}

	/// <summary>
	/// Applies the start state right away, before the first Update.
	/// </summary>
	public void Init() {
		run(0);
	}
	
	// Update is called once per frame
	void Update () {
		float dt = (Time.time - start) / length;
		if (dt < 0) { return; }

		// Past the end, the last call gets exactly 1, so the target value is reached.
		if (dt > 1) {
			run(1);
			onFinnish();
			Destroy(this);
		} else {
			run(dt);
		}
	}

	public Tween<T> WithLength(float len) {
		length = len;
		return this;
	}

	/// <summary>
	/// Reads the start value once through the Ref, then makes run write interpolate(dt, from, to)
	/// back. interpolate must be set before the first Update.
	/// </summary>
	public Tween<T> Init(Ref<GameObject, T> r, T to, float length = 1) {
		var obj = gameObject;

		this.length = length;
		
		from = r.read(obj);
		this.to = to;

		run = dt => r.write(obj, interpolate(dt, from, to));

		return this;
	}


	public static float Linear(float dt, float from, float to) {
		// For example, dt 0.25 from 0 to 8 gives 2.
		return from * (1.0f - dt) + to * dt;;
	}

	public static Vector3 LinearV3(float dt, Vector3 from, Vector3 to) {
		return new Vector3(Linear(dt, from.x, to.x), Linear(dt, from.y, to.y), Linear(dt, from.z, to.z));
	}

	public static Func<float, Vector3, Vector3, Vector3> MakeV3(Func<float, float, float, float> f) {
		return (float dt, Vector3 from, Vector3 to) => new Vector3(f(dt, from.x, to.x), f(dt, from.y, to.y), f(dt, from.z, to.z));
	}
}



/// <summary>
/// A non-generic subclass for Vector3 tweens.
/// </summary>
public class TweenV3: Tween<Vector3> {
}
