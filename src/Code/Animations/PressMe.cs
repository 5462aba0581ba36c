/*
 * Button press feedback: while pressed it eases the scale toward 1.2 and swaps the "On" and "Off"
 * sprites. An "Inactive" sprite can be shown instead through Make.
 */
using UnityEngine;

public class PressMe : MonoBehaviour {

	bool pressed = false;
	public bool is_active = true;
	UISprite on, off, inact;
	float alpha_off, alpha_on;
	/// <summary>
	/// Tracks the factor applied on top of the base scale, so the base can be recovered as
	/// localScale / scale.
	/// </summary>
	float scale = 1f;

	void OnPress (bool p) {
		if (!is_active) return;
		var inactive = gameObject.GetComponent<Inactive> ();
		// Presses are ignored only when an Inactive component exists with state false.
		if (inactive != null && !inactive.state) return;
			
		pressed = p;
	}

	void Start () {
		
		var go = SuckLess.Get (gameObject, "On");
		var gf = SuckLess.Get (gameObject, "Off");
		var gi = SuckLess.Get (gameObject, "Inactive");
		if (go != null) {
			on = go.GetComponent<UISprite> ();
		}
		if (gf != null) {
			off = gf.GetComponent<UISprite> ();
		}
		if (gi != null) {
			inact = gi.GetComponent<UISprite> ();
		}
		if (off != null) off.alpha = 0f;
		if (inact != null) inact.alpha = 0f;

		if (on != null && off != null) {
			off.transform.localScale = on.transform.localScale;
			off.transform.localPosition = on.transform.localPosition;
		}
		if (on != null && inact != null) {
			inact.transform.localScale = on.transform.localScale;
			inact.transform.localPosition = on.transform.localPosition;
		}

	}
	
	void Update () {

		var inactive = gameObject.GetComponent<Inactive> ();
		// Any Inactive component at all stops the scaling and sprite swap, even when OnPress would
		// accept presses.
		if (inactive != null) return;

		var desire = 1f;
		if (pressed) desire = 1.2f;
		if (!is_active) desire = 1f;

		var old_scale = transform.localScale;
		var div_scale = old_scale / scale;

		// Moves scale halfway to its target each frame. For example, starting at 1 with target
		// 1.2, the values run 1.1, 1.15, 1.175 and so on.
		scale = (scale + desire) / 2f;

		var new_scale = scale * div_scale;

		if (new_scale != old_scale) transform.localScale = new_scale;

		// The sprite swap needs both sprites; scaling above still happens without them.
		if (on == null || off == null) return;
		if (!is_active) {
			on.alpha = off.alpha = 0f;
			return;
		}

		if (pressed) {
			if (on.alpha == 1f) on.alpha = 0f;
			if (off.alpha == 0f) off.alpha = 1f;
		} else {
			if (off.alpha == 1f) off.alpha = 0f;
			if (on.alpha == 0f) on.alpha = 1f;
		}

	}

	/// <summary>
	/// Does nothing without an Inactive sprite. Going inactive shows that sprite and hides both
	/// others.
	/// </summary>
	public void Make (bool active) {
		if (inact == null) return;
		
		is_active = active;

		alpha_off = off.alpha;
		alpha_on = on.alpha;

		if (is_active) {
			inact.alpha = 0f;
			off.alpha = alpha_off;
			on.alpha = alpha_on;
		} else {
			inact.alpha = 1f;
			on.alpha = off.alpha = 0f;
		}

	}

}
