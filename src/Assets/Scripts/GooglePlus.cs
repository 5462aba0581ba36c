/*
 * Game-services popup: opens achievements or the leaderboard, and Connection signs in or out
 * depending on the current state. On a first launch without sign-in it starts one sign-in and
 * clears the flag. switchGPGS_state redraws the popup on start, on sign-in success, cancel or
 * failure, and when the language changes.
 */
using UnityEngine;

public class GooglePlus : MonoBehaviour {
	public static GooglePlus I;
	GameObject state_achiev;
	GameObject state_score;
	GameObject GPGS_on;
	GameObject GPGS_off;
	
	
	public GooglePlus () {
		I = this;
	}
	
	void OnBack() {
		D.track("GooglePlus/Close");
		Automata.I.ClosePopup();
	}

	// Use this for initialization
	void Start () {
		this.Find("Close").OnClick().Run += OnBack;
		this.Find("Achievements").OnClick().Run += () => {
			D.track("GooglePlus/Achievements");
			D.Achievements();
		};
		this.Find("Leaderboard").OnClick().Run += () => {
			D.track("GooglePlus/Leaderboard");
			D.Leaderboard();
		};
		state_achiev = this.Find("Achievements");
		state_score = this.Find("Leaderboard");
		GPGS_on = GameObject.Find("GoogleSign").transform.Find("On").gameObject;
		GPGS_off = GameObject.Find("GoogleSign").transform.Find("Off").gameObject;
		this.Find("Connection").OnClick().Run += () => {
			var signed_in = D.HasGameCenter();
			D.track("GooglePlus/"+(signed_in?"LogOut":"LogIn"));
			D.GameCenterLog(!signed_in);
		};
		
		if (Pref.I.firstLaunch.Value == true && !D.HasGameCenter()) {
			Debug.Log ("first launch !");
			D.GameCenterLog(true);
			Pref.I.firstLaunch.Value = false;
		}
		
		MyEventHandler.eventGameServices_onSignInSucceeded += this.switchGPGS_state;
		MyEventHandler.eventGameServices_onSignInCanceled += this.switchGPGS_state;
		MyEventHandler.eventGameServices_onSignInFailed += this.switchGPGS_state;
		// Rerun so the Connection label is translated again in the new language.
		Pref.I.Lang.OnChange += lg => switchGPGS_state();
		
		switchGPGS_state ();
	}
	
	/// <summary>
	/// Signed in gives full-alpha labels, white sign sprites and the log_out text; otherwise labels
	/// drop to 0.25 alpha, sprites turn grey and the text is log_in.
	/// </summary>
	void switchGPGS_state () {
		var gpgs_state = D.HasGameCenter();
		
		var gpgs_alpha = gpgs_state ? 1f : 0.25f;
		
		this.state_score.Get<UILabel>("Label").alpha = gpgs_alpha;
		this.state_achiev.Get<UILabel>("Label").alpha = gpgs_alpha;
		
		var gpgs_color = gpgs_state ? Color.white : Color.grey;
		
		GPGS_on.Get<UISprite>().color = GPGS_off.Get<UISprite>().color = gpgs_color;
		
		var logStr = "log_in";
		if (gpgs_state) logStr = "log_out";
		
		var logTxt = TextManager.GetText(logStr);
		this.Find("Connection").Get<UILabel>("Label").text = logTxt;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
