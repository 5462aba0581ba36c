/*
 * Sets the alpha of the UISprite and UILabel on an object and on every descendant.
 */
using UnityEngine;

public static class Extend_Alpha {

	public static void SetAlpha (this GameObject go, float alpha) {
		// An object named "Inactive" is skipped along with its whole subtree, because the method
		// returns before recursing.
		if (go.name == "Inactive") return;

		var sprite = go.GetComponent<UISprite> ();
		if (sprite != null) sprite.alpha = alpha;

		var label = go.GetComponent<UILabel> ();
		if (label != null) label.alpha = alpha;

		foreach (Transform t in go.transform) {
			SetAlpha (t.gameObject, alpha);
		}
	}

}
