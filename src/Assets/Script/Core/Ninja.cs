/*
 * Stretches and rotates its object along the segment from cell s to cell e, then plays a 1.5 s
 * fade-in, hold and fade-out.
 */
using UnityEngine;

public class Ninja : MonoBehaviour {
	public Ninja() {
	}

	public void Init(Cell s, Cell e) {
		Vector3 _s = s.transform.localPosition;
		Vector3 _e = e.transform.localPosition;
		Vector3 diff = _e - _s;
		float lon = diff.magnitude + 100;
		float big_on_screen = 278 * UI.rW;
		// The x scale is the segment length plus 100, divided by 278·UI.rW.
		float mul = lon / big_on_screen;
	
		transform.localPosition = _s;
		transform.localScale = new Vector3(mul, 2, 1);
		Quaternion q = Quaternion.LookRotation(Vector3.forward, diff);
		Vector3 euler = q.eulerAngles;
		q = Quaternion.Euler(0, 0, euler.z + 90);
		transform.localRotation = q;

		UISprite sprite = gameObject.FindFirst<UISprite>();
		Tween anim = gameObject.Add<Tween>();
		// Alpha ramps up over the first 10% of the tween, holds at 1, and falls over the last 10%.
		anim.Run += dt => {
			if(dt<0.1f)
				sprite.alpha = dt / 0.1f;
			else if (dt < 0.9f)
				sprite.alpha = 1;
			else sprite.alpha = (1 - dt) / 0.1f;
		};
		anim.Init();
		float L = 1.5f;
		anim.Length = L;
		sprite.gameObject.Get<Sprites>().Length = L;
	}

}
