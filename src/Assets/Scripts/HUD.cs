/*
 * Drives the in-game HUD: a pause button, a shop button and four bonus buttons. Each bonus button
 * is skipped while its Inactive gate is off; otherwise it spends one use through Bonus.Use and
 * then starts a coroutine. The bonuses array is rebuilt at the end of Start in the order
 * reveal-first-letter, show-all, ninja, density, and Shop relies on that order by index. The
 * reveal and ninja coroutines pace themselves with Wait and stop once the level changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HUD : MonoBehaviour {
	public static HUD I;
	public Bonus[] bonuses;
	public GameObject bonus_reveal;
	public GameObject bonus_showall;
	public GameObject bonus_ninja;
	public GameObject bonus_density;
	public GameObject prefab_firstletter;
	public HUD() { I = this; }
	public void Clean() {
		SuckLess.Get<Clock>(gameObject, "Clock").Clean();
	}
	/// <summary>
	/// True only when g has an enabled Inactive component whose state is false; a missing or
	/// disabled component counts as active.
	/// </summary>
	public bool inactive(GameObject g) {
		var inact = g.GetComponent<Inactive>();
		if (inact == null)
			return false;
		if (inact.enabled == false)
			return false;
		return !inact.state;
	}
	void Start () {
		this.Find("Pause").OnClick().Run += () => {
			D.track("HUD/Pause");
			Automata.I.OnBack();
		};

		var shop = this.Find("Shop");
		shop.OnClick("s").Run += () => {
			D.track("HUD/Shop");
			if (inactive(shop))
				return;
			// The clock is paused here and Shop continues it when it closes.
			Clock.I.timer.Pause();
			Automata.I.ShowPopup(Shop.I);
		};

		bonus_reveal = this.Find("Bonus Reveal First");
		bonus_reveal.OnClick("r").Run += () => {
			D.track("HUD/Bonus/RevealFirstLetter");
			if (inactive(bonus_reveal))
				return;
			if (!bonuses[0].Use())
				return;
			StartCoroutine(Bonus_RevealFirstLetter());
		};

		bonus_showall = this.Find("Bonus Show All");
		bonus_showall.OnClick("f").Run += () => {
			D.track("HUD/Bonus/ShowAll");
			if (inactive(bonus_showall))
				return;
			// Show-all works only on HARD, and the check comes before Use so no charge is spent on
			// other difficulties.
			if (Loader.difficulty != Diff.HARD)
				return;
			if (!bonuses[1].Use())
				return;
			StartCoroutine(Bonus_Reveal());
		};

		bonus_ninja = this.Find("Bonus Ninja");
		bonus_ninja.OnClick("n").Run += () => {
			D.track("HUD/Bonus/Ninja");
			if (inactive(bonus_ninja))
				return;
			if (!bonuses[2].Use())
				return;
			StartCoroutine(Bonus_Ninja());
		};

		bonus_density = this.Find("Bonus Density");
		bonus_density.OnClick("d").Run += () => {
			D.track("HUD/Bonus/Density");
			if (inactive(bonus_density))
				return;
			if (!bonuses[3].Use())
				return;
			StartCoroutine(Bonus_Density());
		};
		bonus_density.Get<Bonus>().permanent = true;

		bonuses = new Bonus[] {
			bonus_reveal.Get<Bonus>(),
			bonus_showall.Get<Bonus>(),
			bonus_ninja.Get<Bonus>(),
			bonus_density.Get<Bonus>(),
		};

		var purse = shop.FindFirst<UILabel>("Label");
		Pref.I.Money.OnChange += v => {
			purse.text = "" + v;
		};
	}

	void Update () {
		// On EASY, show-all moves off to x = -200 and the rest are respaced: ninja to (100 + 434)
		// / 2 = 267, reveal to 120 and density to 414.
		int reveal_x = 100;
		int showall_x = 221;
		int ninja_x = 329;
		int density_x = 434;
		if (Loader.difficulty == Diff.EASY) {
			ninja_x = (reveal_x + density_x) / 2;
			var c = 20;
			reveal_x = reveal_x + c;
			density_x = density_x - c;
			showall_x = -200;
		}
		bonus_reveal.Get<PSD_Import>("On").spriteName = "x.107.92.0.0." + reveal_x + ".125";
		bonus_showall.Get<PSD_Import>("On").spriteName = "x.92.92.0.0." + showall_x + ".125";
		bonus_ninja.Get<PSD_Import>("On").spriteName = "x.91.91.0.0." + ninja_x + ".126";
		bonus_density.Get<PSD_Import>("On").spriteName   = "x.92.91.0.0." + density_x + ".126";
	}

	void Bonus_RevealFirst() {
		D.log("Bonus Reveal First");
	}

	void Bonus_ShowAll() {
		D.log("Bonus Show All");
	}

	IEnumerator Bonus_Reveal() {
		// Reveals up to three unrevealed words one second apart; the third reveal breaks out
		// before waiting.
		var i = 0;
		foreach (var w in WordList.I.NotRevealed()) {
			w.Reveal();
			if (++i >= 3)
				break;
			var e = Wait(1f);
			while (e.MoveNext()) {
				if (e.Current)
					yield break;
				yield return 0;
			}
		}
	}

	IEnumerator Bonus_RevealFirstLetter() {
		// Skips words already found or with a revealed first letter and marks up to three, 1.5
		// seconds apart, highlighting the first cell of each.
		var i = 0;
		foreach (var w in WordList.I.NotRevealed()) {
			if (w.found || w.first_letter_revealed)
				continue;
			w.RevealFirstLetter();
			InGame.I.FindWord(w.txt) [0] .Highlight(prefab_firstletter);
			Sounds.I.photo.P();
			if (++i >= 3)
				break;
			var e = Wait(1.5f);
			while (e.MoveNext()) {
				if (e.Current)
					yield break;
				yield return 0;
			}
		}
	}

	IEnumerator Bonus_Ninja() {
		int i = 0;
		foreach (var w in WordList.I.NotFound()) {
			var cells = InGame.I.FindWord(w.txt);
			var ninja = Grid.I.CreateNinja();
			ninja.Init(cells[0], cells.Last());
			Sounds.I.ninja.P();
			++i;
			// The gap shrinks with each ninja: 2 / e^0.25 ≈ 1.56 s after the first and 2 / e ≈
			// 0.74 s after the fourth.
			float t = 2f / Mathf.Exp(i / 4f);
			var e = Wait(t);
			while (e.MoveNext()) {
				if (e.Current)
					yield break;
				yield return 0;
			}
		}
	}

	/// <summary>
	/// Yields false each frame until more than s seconds of game clock time pass, then ends. If
	/// Pref.I.Level changes first, it yields true once, and callers treat that as a signal to stop.
	/// </summary>
	public IEnumerator<bool> Wait(float s) {
		var clock = Clock.I.timer;
		var start = clock.Elapsed();
		int lvl = Pref.I.Level.Value;
		while (true) {
			int lvl_now = Pref.I.Level.Value;
			if (lvl != lvl_now) {
				yield return true;
				yield break;
			}
			float now = clock.Elapsed();
			if (now - start > s) {
				yield break;
			}
			yield return false;
		}
	}

	public IEnumerator Bonus_Density() {
		// Shows the density of every cell in random order, one cell per frame.
		foreach (var c in InGame.I.cells.ToArray().Shuffled()) {
			c.ShowDensity();
			yield return 0;
		}
	}
}
