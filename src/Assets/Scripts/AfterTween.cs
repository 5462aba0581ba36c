/*
 * Waits until a Tween exists on this object, then raises Run once that Tween is gone, and removes
 * itself.
 */
using UnityEngine;
using System;

public class AfterTween : MonoBehaviour {
	public event Action Run = delegate {};
	public bool init;

	// Update is called once per frame
	void Update() {
		if (!init) {
			if (gameObject.GetComponent<Tween>() != null) {
				init = true;
			}
			return;
		}

		if (gameObject.GetComponent<Tween>() == null) {
			Run();
			Destroy(this);
		}
	}
}
