/*
 * Static easing curves that map progress t to an eased value, with 0 mapped to 0 and 1 mapped to
 * 1.
 */
using UnityEngine;

public class Ease : MonoBehaviour {
	
	public static float InOutCubic(float t)
	{
		return InOutCubic(t, 0f, 1f, 1f);
	}
	
	public static float InOutCubic(float t, float b, float c, float d)
	{
		// Dividing t by half of d splits the curve at the midpoint. For t 0.5 and d 1, the second
		// branch gives 0.5.
		if ( ( t /= d/2 ) < 1 ) return c/2*t*t*t + b;
		return c/2*((t-=2)*t*t + 2) + b;
	}
	
	public static float CustomOvershoot(float t)
	{
		var b=0f;
		var c=1f;
		var d=1f;
		var tt=(t/=d)*t;
		var ttt=tt*t;
		// This polynomial is 0 at t 0 and 1 at t 1, but it passes slightly above 1 on the way; t
		// 0.8 gives about 1.005.
		return b+c*(2.5f*ttt*tt + -6.5f*tt*tt + 4*ttt + t);
	}

	public static float QuadInOut(float t) {
		var b = 0f;
		var c = 1f;
		var d = 1f;
		if ((t /= d / 2) < 1) return c / 2 * t * t + b;
		t--;
		return -c / 2 * (t * (t - 2) - 1) + b;
	}

}
