/*
 * Pause popup: the game clock stops on entering and continues on leaving, on closing and on back.
 */
using UnityEngine;

public class Pause : MonoBehaviour {
	public static Pause I;
	public Pause() { I = this; }
	void OnBack() {
		D.track("Pause/Close");
		Clock.I.timer.Continue();
		Automata.I.ClosePopup();
	}
	void Start () {
		this.Find("Close").OnClick().Run += OnBack;
		this.Find("Continue").OnClick("c").Run += () => {
			D.track("Pause/Continue");
			OnBack();
		};
		this.Find("Home").OnClick().Run += () => {
			D.track("Pause/Home");
			// Bumping Level makes any running HUD Wait yield true, so pending bonus coroutines
			// stop at their next step.
			Pref.I.Level.Value++;
			Automata.I.Show(Home.I);
		};
		this.Find("Other Games").OnClick().Run += () => {
			D.track("Pause/OtherGames");
			D.OtherGames();
		};
		// The sound toggle flips the stored setting, and its Yes and No sprites follow that value.
		var gsound = this.Find("Sound");
		gsound.OnClick().NoSound().Run += () => {
			Pref.I.Sound.Value = !Pref.I.Sound.Value;
			D.track("Pause/Sound/" + Pref.I.Sound.Value);
			Sounds.I.pop.P();
		};
		var sound_on = gsound.Get<UISprite>("Yes");
		var sound_off = gsound.Get<UISprite>("No");
		Pref.I.Sound.OnChange += v => {
			sound_on.alpha = v ? 1 : 0;
			sound_off.alpha = v ? 0 : 1;
		};
		Pref.I.Sound.Refresh();
	}
	void OnEnter() {
		Clock.I.timer.Pause();
	}
	void OnLeave() {
		Clock.I.timer.Continue();
	}
}
