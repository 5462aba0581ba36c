/*
 * Runs the language popup: one button per code in langs sets Pref.I.Lang and closes the popup. The
 * chosen icon is drawn at full alpha and the rest at half, with a sound toggle and News, Privacy
 * Policy and About buttons alongside.
 */
using UnityEngine;

public class Language : MonoBehaviour {
	public static Language I;
	public Language() { I = this; }
	public static string[] langs = {
		"da", "de", "el", "en", "es", "fi", "fr", "it", "nl", "pt", "sv", "ru"
	};
	/// <summary>
	/// Returns the code's position in langs, or 0 (the same as "da") when the code isn't listed.
	/// </summary>
	public static int IndexOf(string lg) {
		int i = 0;
		foreach (var l in langs) {
			if (l == lg)
				return i;
			++i;
		}
		return 0;
	}
	public static string[] spriteNames;
	void Start () {
		this.Find("Close").OnClick().Run += () => {
			D.track("Language/Close");
			Automata.I.ClosePopup();
		};
		// Each button's icon sprite is copied in langs order, so Home can look it up with IndexOf.
		spriteNames = new string[langs.Length];
		int k = 0;
		foreach (var lang in langs) {
			var button = gameObject.Get(lang);
			spriteNames[k++] = button.Get<UISprite>("Icon").spriteName;
			button.OnClick().Run += () => {
				D.track("Language/" + lang);
				Pref.I.Lang.Value = lang;
				Automata.I.ClosePopup();
			};
		}
		Pref.I.Lang.OnChange += (string user_lang) => {
			bool found_lang = false;
			foreach (var lang in langs) {
				var button = gameObject.Get(lang);
				bool sel = user_lang == lang;
				button.Get<UISprite>("Icon").alpha = sel ? 1f : .5f;
				found_lang |= sel;
			}
			// A code that isn't in langs is replaced with "en".
			if (!found_lang) {
				Pref.I.Lang.Value = "en";
			}
		};
		Pref.I.Lang.Refresh();

		var gsound = this.Find("Sound");
		gsound.OnClick().NoSound().Run += () => {
			Pref.I.Sound.Value = !Pref.I.Sound.Value;
			D.track("Pause/Sound/" + Pref.I.Sound.Value);
			Sounds.I.pop.P();
		};
		var sound_on = gsound.Get<UISprite>("Yes");
		var sound_off = gsound.Get<UISprite>("No");
		Pref.I.Sound.OnChange += v => {
			// The Yes and No sprites swap alpha so exactly one of them shows.
			sound_on.alpha = v ? 1 : 0;
			sound_off.alpha = v ? 0 : 1;
		};
		Pref.I.Sound.Refresh();

		this.Find("Magma News").OnClick().Run += () => {
			D.track("Language/News");
			D.Plugin.showNews ();
		};
		this.Find("Privacy Policy").OnClick().Run += () => {
			D.track("Language/PrivacyPolicy");
			D.PrivacyPolicy();
		};
		this.Find("About").OnClick().Run += () => {
			D.track("Language/About");
			Automata.I.ShowPopup(About.I);
		};
	}
	void OnBack() {
		D.track("Language/Back");
		Automata.I.ClosePopup();
	}
}
