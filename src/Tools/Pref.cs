/*
 * Saved settings and progress, each fetched from Memory.Get under its key with a default, live on
 * one static instance made when the class is first used; the constructor hooks Lang's OnChange to
 * TextManager's SetLanguage.
 */
using UnityEngine;

public class Pref {
	public static Pref I = new Pref();

	public Persistant_string Lang = Memory.Get("Lang", TextManager.FindLanguage());
	public Persistant_int Level = Memory.Get("Level", 0);
	public Persistant_int Money = Memory.Get("Money", 0);
	public Persistant_int Theme = Memory.Get("Theme", 0);
	public Persistant_int AccWords = Memory.Get("AccWords", 0);
	public Persistant_int AccLetters = Memory.Get("AccLetters", 0);
	public Persistant_int AccStars = Memory.Get("AccStars", 0);
	public Persistant_bool Sound = Memory.Get("Sound", true);
	public Persistant_bool UsedInApp = Memory.Get("UsedInApp", false);
	public Persistant_bool BoughtTheme2 = Memory.Get("BoughtTheme2", false);
	public Persistant_bool firstLaunch = Memory.Get("firstLaunch", true);

	public Pref() {
		Lang.OnChange += lg => TextManager.I.SetLanguage(lg);
	}
}
