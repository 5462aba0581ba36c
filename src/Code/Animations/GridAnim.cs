/*
 * Fades in every direct child of this grid through two Anims, one hosted on InGame and one on
 * Home.
 */
using UnityEngine;

public class GridAnim : MonoBehaviour {

	void Start () {

		var anim1 = SuckLess.Add<Anim> (InGame.I.gameObject);
		var anim2 = SuckLess.Add<Anim> (Home.I.gameObject);
		Make (anim1);
		Make (anim2);
		
	}

	void Make (Anim anim) {
		var tr = transform;
		anim.Length = 0.6f;
		// Plain assignment replaces any handler already on Run, and dt is used directly as the
		// alpha.
		anim.Run = (dt) => {

			foreach (Transform t in tr) {
				t.gameObject.SetAlpha(dt);
			}

		};

	}

}
