using UnityEngine;

[ExecuteInEditMode]
public class CenterMe : MonoBehaviour {
	public float width = -1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// A negative width means use UI.width; x is set to half of it every frame, also in the
		// editor.
		var final = width;
		if (final < 0) {
			final = UI.width;
		}
		final /= 2;
		transform.AtX(final);
	}
}
