/*
 * Provides colour helpers: decoding packed AARRGGBB integers, replacing alpha, and making random
 * hues spread out by golden-ratio steps, which HLS converts to RGB.
 */
using UnityEngine;

public static class Chroma {
	public static Color latest_color;
	public static float hue = Random.value;

	public static Color Hex(uint h) {
		// Splits the integer into 8-bit channels, from lowest to highest: blue, green, red, alpha.
		// For example, 0x80FF0000 gives red 1, green 0, blue 0, alpha about 0.5.
		uint b = h%256;
		uint g = h/256%256;
		uint r = h/65536%256;
		uint a = h/16777216%256;
		return new Color((float) r / 255, (float) g / 255, (float)b/255, (float)a/255);
	}

	public static Color WithAlpha(this Color c, float a) {
		return new Color(c.r, c.g, c.b, a);
	}

	public static float RandomHue() {
		// Stepping by the golden-ratio fraction keeps successive hues far apart on the wheel.
		hue += 0.618034f;
		hue %= 1;
		return 360 * hue;
	}

	public static Color RandomColor() {
		return HLS(RandomHue(), 0.9f, 0.8f);
	}

	public static Color HLS(float h, float l, float s) {
		// C is the chroma, and Hi picks the sector from 0 to 6, so h must be in [0, 360).
		float C = s * (1 - Mathf.Abs(2*l-1));
		float Hi = h / 60;
		float X = C * (1 - Mathf.Abs((Hi % 2) - 1));
		float R = 0;
		float G = 0;
		float B = 0;
		if (Hi < 1) {
			R = C;
			G = X;
		} else if (Hi < 2) {
			R = X;
			G = C;
		} else if (Hi < 3) {
			G = C;
			B = X;
		} else if (Hi < 4) {
			G = X;
			B = C;
		} else if (Hi < 5) {
			R = X;
			B = C;
		} else if (Hi < 6) {
			R = C;
			B = X;
		}
		// With RandomColor's l 0.9 and s 0.8, C is 0.16 and M is 0.82, so the channels stay
		// between 0.82 and 0.98.
		float M = l - 0.5f * C;
		float RR = R + M;
		float GG = G + M;
		float BB = B + M;
		return new Color(RR, GG, BB);
	}
}
