/*
 * Grows the object from near zero to its initial x/y scale with an overshooting ease, after a
 * randomized delay, and fades its sprite in alongside.
 */
using UnityEngine;

public class Scale : MonoBehaviour {

	public bool debug;
	public float delay = 0.4f;
	float Length = 0.4f;
	public bool vertical = true;
	public bool horizontal = true;

	void Start () {

		var go = gameObject;
		float width = go.transform.localScale.x;
		float height = go.transform.localScale.y;
		UISprite sprite = go.GetComponent<UISprite>();
		// The delay is jittered by ±0.2 and floored at 0, so objects start at slightly different
		// times.
		var start = delay + UnityEngine.Random.Range(-0.2f, 0.2f);
		if (start < 0) start = 0;

		Anim anim = SuckLess.Add<Anim>(SuckLess.GrandParent(go));
		anim.Length = Length;
		anim.Run += (dt) => {
			// Remaps dt so growth begins at start. For example, with start 0.5, dt 0.75 becomes
			// 0.5.
			dt = (dt - start) / (1f - start);
			dt = UnityEngine.Mathf.Clamp(dt, 0.0f, 1.0f);
			
			float w = Ease.CustomOvershoot(dt);
			float nearZero = 0.001f;
			// A floor of 0.001 keeps the scale from ever reaching zero.
			if (w < nearZero) w = nearZero;
			
			float x = width;
			float y = height;
			if (horizontal) x *= w;
			if (vertical) y *= w;

			go.transform.localScale = new Vector3(x, y, 1.0f);
			if (sprite) sprite.alpha = dt;
		};

	}

}
