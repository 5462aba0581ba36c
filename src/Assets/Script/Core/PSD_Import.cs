/*
 * Sizes and places a UI element from numbers in a sprite name, taken from spriteName or else from
 * the UISprite. Counting dot-separated fields from the end, the sixth and fifth are width and
 * height, and the last two are x and y. Sizes and offsets are multiplied by UI.rW and UI.rH, y is
 * negated, and the offset moves from the top-left corner to the centre. In edit mode this runs
 * every Update; in play mode with self_destruct_on_load it runs once and removes itself.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class PSD_Import : MonoBehaviour {
	public bool preserve_ratio = true;
	public bool self_destruct_on_load = true;
	public string spriteName;
	public bool doPlace = true;
	public bool position_self = false;
	public bool rotated = false;
	public bool randomize = false;
	public Vector3 pos = Vector3.zero;
	public Vector3 scale = Vector3.zero;
	public Vector3 dpos = Vector3.zero;
	public float dscale = 1;
	public float drot = 0;

	UISprite sprite;
	bool started = false;

	void Start() {
		// Update may call Start before Unity does, so the guard stops the random offsets from
		// being drawn twice.
		if (started)
			return;
		started = true;
		sprite = gameObject.GetComponent<UISprite>();
		if (randomize) {
			float amp = 3;
			dpos = new Vector3(UnityEngine.Random.Range(-amp, amp), UnityEngine.Random.Range(-amp, amp), 0);
			dscale = UnityEngine.Random.Range(0.9f, 1.1f);
			drot = UnityEngine.Random.Range(0, 2 * Mathf.PI);
		}
		if (Application.isPlaying && self_destruct_on_load) {
			Update();
			Destroy(this);
		}
	}

	public void Update() {
		if (!started)
			Start();
		string n;
		try {
			n = SuckLess.IsEmpty(spriteName) ? sprite.spriteName : spriteName;
		} catch(NullReferenceException) {
			Debug.LogError("PSD: " + gameObject.name);
			throw;
		}
		string[] split = n.Split('.');
		int L = split.Length;
		// Example: "btn.120.40.0.0.10.20" gives width 120, height 40, x 10, y 20. With both
		// factors at 1, pos becomes (70, -40) and scale becomes (120, 40).
		float width = int.Parse(split[L - 6]), height = int.Parse(split[L - 5]);
		float x = int.Parse(split[L - 2]), y = int.Parse(split[L - 1]);

		float st0 = UI.rW;
		float st1 = UI.rH;
		x *= st0;
		y *= st1;
		y = -y;

		float whole_s = Mathf.Min(st0, st1);
		// Keeps the aspect ratio by applying the smaller factor to both sides.
		if (preserve_ratio)
			st0 = st1 = whole_s;

		width *= st0;
		height *= st1;
		x += width / 2;
		y -= height / 2;
		scale = new Vector3(width, height, 1); 
		pos = new Vector3(x, y, transform.localPosition.z);

		if (randomize) {
			pos += dpos;
			scale = dscale * scale;
			transform.localRotation = Quaternion.EulerAngles(0, 0, drot);
		}

		transform.localScale = scale;
		if (!doPlace)
			return;
		if (position_self)
			transform.localPosition = pos;
		else
			transform.parent.localPosition = pos;
	}

}
