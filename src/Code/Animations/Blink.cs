/*
 * Maps a time value to a blinking level that stays mostly near 0 or 1, with quick changes between
 * them.
 */
using UnityEngine;

public class Blink {
	public static float F (float dt) {
		// cos has a period of 0.4 in dt. atan(10·cos)·2/π squares it off into (-1, 1), and the
		// last line rescales that to (0, 1). For example, dt 0.1 gives 0.5, and dt 0 gives about
		// 0.97.
		var sin = Mathf.Cos (Mathf.PI * dt * 5f);
		var fun = Mathf.Atan (sin * 10f) * 2f / Mathf.PI;
		return (1f + fun) / 2f;
	}
}
