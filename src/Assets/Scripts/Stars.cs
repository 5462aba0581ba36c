/*
 * Shows a count as a row of stars. Stars gathers the Star components of its direct children once
 * in Awake, in child order, and UpdateNumber lights the first n and dims the others to a quarter
 * alpha.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stars : MonoBehaviour {
	public Star[] stars;

	void Awake() {
		List<Star> l = new List<Star>();
		foreach (Transform t in transform) {
			Star s = t.GetComponent<Star>();
			if (s != null)
				l.Add(s);
		}
		stars = l.ToArray();
	}

	public void WithStars(int n) {
		UpdateNumber(n);
	}

	public void UpdateNumber(int n) {
		for (int i = 0; i < stars.Length; i++)
			stars[i].Light(i < n);
	}
}

public class Star : MonoBehaviour {
	public void Light(bool on) {
		gameObject.FindFirst<UISprite>().alpha = on ? 1 : 0.25f;
	}

	public void Bump() {
		StartCoroutine(DoBump());
	}

	IEnumerator DoBump() {
		Vector3 s = transform.localScale;
		float start = Time.time;
		float dt;
		while ((dt = (Time.time - start) / 0.3f) < 1) {
			// Halfway through, 0.15 s in, the scale peaks at 1.3 times the start.
			transform.localScale = s * (1 + 0.3f * Mathf.Sin(Mathf.PI * dt));
			yield return 0;
		}
		transform.localScale = s;
	}
}
