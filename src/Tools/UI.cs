/*
 * A virtual space 960 units tall whose width follows the screen: 1280 × 720 pixels give a width of
 * 1706.7 and a ratio of 1.33 units per pixel, while rH is always 1.
 */
using UnityEngine;

public static class UI {
	public static float height {
		get { return 960; }
	}

	public static float width {
		get { return height * Screen.width / Screen.height; }
	}

	public static float ratio {
		get { return height / Screen.height; }
	}

	public static float rW {
		get { return width / 640f; }
	}

	public static float rH {
		get { return height / 960f; }
	}
}
