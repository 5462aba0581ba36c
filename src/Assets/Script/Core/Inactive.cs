/*
 * Fades its object's alpha between MIN_ALPHA and 1 with a one-second Tween whenever outer_state
 * changes; Update polls that flag every frame.
 */
using UnityEngine;

public class Inactive : MonoBehaviour {
	public bool outer_state = false;
	public bool state = false;
	public float alpha = 1;
	bool initialized = false;
	public static float MIN_ALPHA = 0.1f;

	void Start() {
		Extend_Alpha.SetAlpha(gameObject, alpha = MIN_ALPHA);
	}

	public void Update() {
		WithState(outer_state);
	}

	public void WithState(bool s) {
		// The first call always starts a fade because initialized is false.
		if (initialized && s == state)
			return;
		state = s;
		initialized = true;
		float from = alpha, to = s ? 1 : MIN_ALPHA;
		GameObject g = gameObject;
		Tween anim = g.Add<Tween>();
		anim.Length = 1;
		anim.Run += dt => Extend_Alpha.SetAlpha(g, alpha = dt * to + (1 - dt) * from);
	}
}
