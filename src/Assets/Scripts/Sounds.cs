/*
 * Sound sources held on the instance the constructor stores in I; P plays one only if it exists
 * and the Sound preference is on.
 */
using UnityEngine;

public class Sounds : MonoBehaviour {
	public static Sounds I;

	public AudioSource pop, slide, hiss, adhesif, boom, buy, defaite, nemoney, ninja, photo, three_stars, victoire, yeah;
	public AudioSource[] crayons;
	public AudioSource[] star;

	public Sounds() {
		I = this;
	}
}

public static class Extend_AudioSource {
	public static void P(this AudioSource a) {
		if (a != null && Pref.I.Sound.Value)
			a.Play();
	}
}
