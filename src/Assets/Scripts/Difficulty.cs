/*
 * Lets the player pick a difficulty: each choice restores the in-game view, sets
 * Loader.difficulty, builds a level and shows InGame. Hard stays locked and drawn at half alpha
 * while the stored level is 5 or less, and tapping it then shows the UnlockHard hint for five
 * seconds instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Difficulty : MonoBehaviour {
	public static Difficulty I;

	public Difficulty () {
		I = this;
	}
	// Use this for initialization
	void Start () {
		var hard_lock = gameObject.Get("Hard").Get("Lock");
		gameObject.Get("Close").OnClick().Run += OnBack;
		gameObject.Get("Normal").OnClick("n").Run += () => {
			D.track("Difficulty/Normal");
			Preview.I.RestoreIngame();
			Loader.difficulty = Diff.EASY;
			InGame.I.MakeLevel();
			Automata.I.Show(InGame.I);
		};
		var hard = gameObject.Get("Hard");
		gameObject.Get("Hard").OnClick("h").Run += () => {
			if (hard_lock.active) {
				D.track("Difficulty/Hard-Locked");
				StartCoroutine(ShowHardExplanation());
			} else {
				
				D.track("Difficulty/Hard");
				Preview.I.RestoreIngame();
				Loader.difficulty = Diff.HARD;
				InGame.I.MakeLevel();
				Automata.I.Show(InGame.I);
			}
		};
		
		var hard_explain = gameObject.Get("UnlockHard");
		hard_explain.SetAlpha(0);
		
		// Level 5 keeps Hard locked; level 6 or more hides the lock and restores full alpha.
		Pref.I.Level.OnChange += (int v) => {
			var locked = v <= 5;
			hard_lock.active = locked;
			hard.SetAlpha( locked ? 0.5f : 1);
		};
		Pref.I.Level.Refresh();
	}

	void OnBack() {
		D.track("Difficulty/Close");
		Automata.I.ClosePopup();
	}
	
	IEnumerator ShowHardExplanation() {
		var hard_explain = gameObject.Get("UnlockHard");
		hard_explain.SetAlpha(1);
		yield return new WaitForSeconds(5);
		hard_explain.SetAlpha(0);
	}
}
