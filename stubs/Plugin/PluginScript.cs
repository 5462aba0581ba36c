// Stand-in for the publisher's plugin (ads, billing, Google Play sign-in, achievements, leaderboard, cloud save,
// analytics): not the services; each call prints what it did. Billing always answers unpaid unless a test sets
// answerPaid. Cloud save keeps its values in Cloud.txt in the working folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InApp {
	public string identifier;
	public string price;
}

public enum InAppType { InAppBuyed, InAppCanceled }
public enum AdType { BANNER, SQUARE }
public enum AdPos { CENTER_HORIZONTAL, TOP }

public class Pub {
	public string identifier;
	public AdType type;
	public AdPos posX, posY;
	public bool isiPad;
}

public class PubAndroid {
	public string identifier;
	public AdType type;
	public AdPos posX, posY;
}

public class Achievement {
	public string idIOS, idAndroid;
}

public class Leaderboard {
	public string idIOS, idAndroid;
}

public class FuckingHackForFuckingCode {
	public static FuckingHackForFuckingCode Instance = new FuckingHackForFuckingCode();
	public bool mmusiaIsOpen;
}

public static class MyEventHandler {
	public static event Action eventGameServices_onSignInSucceeded = delegate {};
	public static event Action eventGameServices_onSignInCanceled = delegate {};
	public static event Action eventGameServices_onSignInFailed = delegate {};
	internal static void SignedIn() { eventGameServices_onSignInSucceeded(); }
	internal static void SignedOut() { eventGameServices_onSignInCanceled(); }
}

namespace AndroidPlugin {
	public static class Adskit {
		static List<string> interstitials = new List<string>();
		public static void addInterstitialAd(string id) { interstitials.Add(id); }
		public static void preloadInterstitialAd(int i) { PluginScript.Say("interstitial preloaded: " + interstitials[i]); }
		public static void showInterstitialAd(int i) { PluginScript.Say("interstitial shown: " + interstitials[i]); }
	}
}

public class PluginScript : MonoBehaviour {
	public static PluginScript Instance;
	public PluginScript() { Instance = this; }

	public bool mmusia, tracker, gameCenter, pub, cloud, inApp, GooglePlayGamesLogged;
	public string idenTrackerIOS, idenTrackerAndroid, idApp, InMobiAppId, GoogleApplicationId;
	public List<InApp> listInApp;
	public List<Pub> listPub;
	public List<PubAndroid> listPubAndroid;
	public List<Achievement> listAchievements;
	public List<Leaderboard> listLeaderboards;

	// Billing's answer: unpaid, unless a test's own call sets it.
	public bool answerPaid;

	bool signedIn;
	int pubIndex;
	Dictionary<int, int> achieved = new Dictionary<int, int>();
	Dictionary<int, int> scores = new Dictionary<int, int>();

	internal static void Say(string s) { Console.WriteLine("Plugin: " + s); }

	public void track(string e) { Say("track " + e); }
	public void showPromo() { Say("promo shown"); }
	public void startAsk4Rate() { Say("ask for rate started"); }
	public void rate() { Say("rate page opened"); }
	public void showMoreGames() { Say("more games shown"); }
	public void showOtherGames() { Say("other games shown"); }
	public void showNews() { Say("news shown"); }
	public void showFacebook(string page) { Say("Facebook page " + page + " opened"); }
	public void share(string msg, string subject, string title, string url) {
		Say("share \"" + msg + "\" subject \"" + subject + "\" title \"" + title + "\" " + url);
	}

	public void changeDefaultPub(int id) { pubIndex = id; }
	public void showPub() { Say("banner shown: " + listPubAndroid[pubIndex].identifier); }
	public void hidePub() { Say("banner hidden"); }

	public bool isGameCenterAvailable() { return signedIn; }
	public void GPGSLogin() {
		signedIn = true;
		Say("signed in");
		MyEventHandler.SignedIn();
	}
	public void GPGSLogout() {
		signedIn = false;
		Say("signed out");
		MyEventHandler.SignedOut();
	}

	public void submitAchievementAndroidIncrement(int id, int inc) {
		achieved[id] = (achieved.ContainsKey(id) ? achieved[id] : 0) + inc;
		Say("achievement " + listAchievements[id].idAndroid + " +" + inc);
	}
	public void submitScore(int board, int score) {
		scores[board] = Math.Max(score, scores.ContainsKey(board) ? scores[board] : 0);
		Say("score " + score + " to " + listLeaderboards[board].idAndroid);
	}
	public void showAchievements() {
		Say("achievements:" + string.Concat(achieved.Select(a => " " + listAchievements[a.Key].idAndroid + "=" + a.Value)));
	}
	public void showLeaderboards() {
		Say("leaderboard:" + string.Concat(scores.Select(s => " " + listLeaderboards[s.Key].idAndroid + "=" + s.Value)));
	}
	public void showLeaderboardAchievements() {
		showLeaderboards();
		showAchievements();
	}

	public void retrieveInfoInApp() { Say("in-app prices asked"); }
	public void showBuyFeature(string id, string title, string desc, string payload) {
		Say("buy " + id + " (" + title + ", " + desc + "): " + (answerPaid ? "paid" : "unpaid"));
		var type = answerPaid ? InAppType.InAppBuyed : InAppType.InAppCanceled;
		foreach (var c in gameObject.components.ToArray()) {
			var m = c.GetType().GetMethod("OnInApp");
			if (m != null) m.Invoke(c, new object[] { answerPaid, type, id });
		}
	}

	const string CloudFile = "Cloud.txt";
	Dictionary<string, string> saved;

	Dictionary<string, string> Saved {
		get { return saved ?? (saved = KeptFile.Load(CloudFile)); }
	}

	void Save(string name, string value) {
		Saved[name] = value;
		KeptFile.Save(CloudFile, saved);
	}

	public void saveIntForCloud(string name, int v) { Save(name, "" + v); }
	public void saveBoolForCloud(string name, bool v) { Save(name, v ? "1" : "0"); }
	public void saveStringForCloud(string name, string v) { Save(name, v); }

	// The cloud's values come back on a later frame, one OnCloudChange("name/value") each, to this object.
	public void initCloud() {
		Say("cloud started");
		StartCoroutine(HandBack(Saved.ToArray()));
	}

	IEnumerator HandBack(KeyValuePair<string, string>[] values) {
		yield return null;
		foreach (var kv in values) gameObject.SendMessage("OnCloudChange", kv.Key + "/" + kv.Value);
	}
}
