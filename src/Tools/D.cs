/*
 * D is a static facade over the platform plugin that forwards social, sharing, rating, tracking
 * and ad calls. Most of its methods return early when the plugin instance is null. Banner state
 * lives in id_ads, so showing the same banner twice does nothing. No banner is shown once the
 * player has bought an in-app item.
 */
using System;
using UnityEngine;

public class D {
  public static string package_name = "com.renrivan.game.WordsMishMash";

  public static PluginScript Plugin {
    get {
      return PluginScript.Instance;
    }
  }


  /// <summary>
  /// Discards its text, as do log and logs.
  /// </summary>
  public static void Log(string t) {
  }

  public static void log(string t) {
    Log(t);
  }

  public static void logs(params object[] xs) {
  }
	
  public static void track(string t) {
    PluginScript.Instance.track(t);
  }


  public static void Facebook() {
    if (Plugin == null) { return; }
		string fb_string = "RenriVan";
    Log("Facebook");
    Plugin.showFacebook(fb_string);
  }



  public static void GameCenter() {
    if (Plugin == null) { return; }

    Log("GameCenter");

    Plugin.showLeaderboardAchievements();
  }


  public static bool HasGameCenter() {
    if (Plugin == null) { return false; }

    return (Plugin.isGameCenterAvailable());
  }

  public static void GameCenterLog(bool state) {
    if (Plugin == null) { return; }

    if (state) {
      Plugin.GPGSLogin();
    } else {
      Plugin.GPGSLogout();
    }
  }


  public static void MoreGames() {
    if (Plugin == null) { return; }

    Plugin.showMoreGames();

    // An interstitial follows opening the more-games page.
    ShowInterstitial();
  }

  public static void OtherGames() {
    // Unlike MoreGames, this has no null check on the plugin.
    PluginScript.Instance.showOtherGames();

    ShowInterstitial();
  }

	public static void Share() {
    if (Plugin == null) { return; }

		DoShare(Plugin.share);
	}

  /// <summary>
  /// Looks up the message, subject and chooser title by key, then passes them with a fixed URL to
  /// the given share action.
  /// </summary>
  private static void DoShare(Action<string, string, string, string> do_share) {
    if (Plugin == null) { return; }

    string msg = TextManager.GetText("share_msg");
    string subject = TextManager.GetText("share_subject");
    string chooser_title = TextManager.GetText("share_title");

    do_share(
      msg,
      subject,
      chooser_title, 
      "http://m.publisher.example/WordsMishMash/");
  }

  public static void Achievements() {
    if (Plugin == null) { return; }

    Plugin.showAchievements();
  }

  public static void Leaderboard() {
    if (Plugin == null) { return; }

    Plugin.showLeaderboards();
  }

  public static void Rate() {
    if (Plugin == null) { return; }

    Plugin.rate();
  }

  /// <summary>
  /// A value of -1 means no banner is currently shown.
  /// </summary>
  private static int id_ads = -1;

  public static void HideAds() {
    if (Plugin == null) { return ; }

    // hidePub is called only when a banner was shown, and the state is reset either way.
    if (id_ads >= 0) {
      Debug.Log("HIDE ADS");

      Plugin.hidePub();
    }

    id_ads = -1;
  }

  /// <summary>
  /// Calling ShowAds(0) twice shows the banner only once. After HideAds, ShowAds(0) shows it again.
  /// A purchase stops it before any change.
  /// </summary>
  public static void ShowAds(int id) {
    if (Plugin == null) { return ; }

    if (id == id_ads) {
      return;
    }

		if (Pref.I.UsedInApp.Value) {
			return;
		}

    // Hides the previous banner before switching to the new id.
    HideAds();

    Plugin.changeDefaultPub(id);
    Plugin.showPub();

    id_ads = id;
  }

	public static void PrivacyPolicy() {
		if (Plugin == null) { return; }

		string url = "http://www.publisher.example/privacypolicy/";
		Application.OpenURL(url);
	}

  public static void ShowInterstitial() {
    // Calls the ad kit directly, without checking the plugin.
    AndroidPlugin.Adskit.showInterstitialAd(0);
  }
}
