using UnityEngine;
using System;

public class BeforeTween : MonoBehaviour {
	public event Action Run = delegate {};

	// Update is called once per frame
	void Update () {
		// Fires once, on the first frame a Tween is present, then removes itself.
		if (gameObject.GetComponent<Tween>()==null) {
			return;
		}
		Run();
		Destroy(this);
	}
}
