/*
 * Sets up the home screen, where each button logs a tracking event and then opens a popup or calls
 * a D helper, and back opens the Quit popup. The language button's icon follows Pref.I.Lang.
 */
using UnityEngine;
using System;

public class Home : MonoBehaviour {
	public static Home I;
	GameObject btn_gamecenter, btn_googleplus;
	public Home() { I = this; }
	void OnBack() {
		Automata.I.ShowPopup(Quit.I);
	}
	void Start () {
		this.Find("Play").OnClick("p").Run += () => {
			D.track("Home/Play");
			Automata.I.ShowPopup(Difficulty.I);
		};

		this.Find("More Games").OnClick("m").Run += () => {
			D.track("Home/MoreGames");
			D.MoreGames();
		};

		this.Find("Facebook").OnClick().Run += () => {
			D.track("Home/Facebook");
			D.Facebook();
		};

		this.Find("Share").OnClick().Run += () => {
			D.track("Home/Share");
			D.Share();
		};

		btn_gamecenter = this.Find("GameCenter");
		btn_googleplus = this.Find("GoogleSign");

		// The GoogleSign button is shown with its own sprite names and opens the GooglePlus popup.
		btn_googleplus.SetActive(true);
		btn_googleplus.Get<UISprite>("On").spriteName = "Android_Button_Gcenter_pressed.101.102.0.0.108.849";
		btn_googleplus.Get<UISprite>("Off").spriteName = "Android_Button_Gcenter.101.102.0.0.108.849";
		btn_googleplus.OnClick().Run += () => {
			D.track("Home/GooglePlus/NeedToLogIn");
			Automata.I.ShowPopup(GooglePlus.I);
		};

		var btn_lang = this.Find("Language");
		btn_lang.OnClick("l").Run += () => {
			D.track("Home/Language");
			Automata.I.ShowPopup(Language.I);
		};
		Pref.I.Lang.OnChange += lg => {
			// Reads Language.spriteNames, which Language.Start fills in langs order; an unknown
			// code maps to index 0.
			var idx = Language.IndexOf(lg);
			var sprn = Language.spriteNames[idx];
			btn_lang.Get<UISprite>("Icon").spriteName = sprn;
		};
		Pref.I.Lang.Refresh();
	}

	void Update () {
	}
}
