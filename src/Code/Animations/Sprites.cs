using UnityEngine;

/// <summary>
/// Flipbook animation that steps a UISprite through the images array across Length seconds,
/// optionally in reverse.
/// </summary>
public class Sprites : MonoBehaviour {

	public bool running = true;
	public bool reverse;
	public float Length = 0.2f;
	public float dt;
	public bool restart;
	public string[] images;
	UISprite sprite;
	public float start;

	public void Start () {

		// Clears restart and restamps the start time; Update calls this again whenever restart is
		// set.
		restart = false;
		start = Time.time;
		sprite = SuckLess.Get<UISprite> (gameObject);

	}

	void Update () {

		if (SuckLess.IsEmpty (images)) return;
		if (!running) {
			dt = 0f;
			return;
		}

		var time = Time.time;
		if (restart) {
			Start ();
			return;
		}

		var x = (time - start) / Length;
		dt = Mathf.Clamp (x, 0f, 1f);
		
		// The frame is floor(dt·(n−1)), so the last frame appears only once dt reaches 1. For
		// example, with n 5, dt 0.6 gives frame 2.
		var last = Mathf.Floor (dt * (images.Length - 1));
		var i = (int)last;
		if (reverse) i = images.Length - i - 1;
		var data = images[i];
		// Only the first line of each entry is used as the sprite name.
		var split = data.Split('\n');
		if (SuckLess.IsEmpty (split)) return;
		var image = split[0];
		if (image != sprite.spriteName) {
			sprite.spriteName = image;
			SuckLess.Get<PSD_Import>(gameObject).Update();
		}
	}

}
