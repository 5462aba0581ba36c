/*
 * Configures the PluginScript component on this GameObject in Awake. It switches services on and
 * lists in-app products, ad placements, tracker and store identifiers, achievements and one
 * leaderboard. The Android banner list is chosen by classing the screen as phone, tablet or big
 * tablet from its physical diagonal and pixel size. An interstitial ad is registered and preloaded
 * directly through AndroidPlugin.Adskit.
 */
using UnityEngine;

using System.Collections.Generic;

public class Config : MonoBehaviour
{
	enum ScreenSize {
		Phone,
		Tablet,
		BigTablet
	}

	/// <summary>
	/// The big-tablet test runs only after the diagonal test passes, and isBigTablet also checks
	/// the diagonal itself.
	/// </summary>
	static ScreenSize screenSize {
		get {
			if (isTablet)
				return isBigTablet ? ScreenSize.BigTablet : ScreenSize.Tablet;
			return ScreenSize.Phone;
		}
	}

	/// <summary>
	/// The diagonal in inches comes from pixel size over dpi. A 720x1280 screen at 320 dpi gives
	/// 2.25 by 4, about 4.59 inches, so it is a phone; 1200x1920 at 320 dpi gives 3.75 by 6, about
	/// 7.08 inches, so it is a tablet.
	/// </summary>
	static bool isTablet {
		get {
			float width  = Screen.width  / Screen.dpi;
			float height = Screen.height / Screen.dpi;
			double size  = Mathf.Sqrt(width * width + height * height);
			// Try to match the nexus 7 !
			return 6 <= size;
		}
	}

	static bool isBigTablet {
		get {
			float width  = Screen.width / Screen.dpi;
			float height = Screen.height / Screen.dpi;
			double size_in  = Mathf.Sqrt(width * width + height * height);

			// The shorter pixel side must reach 768 scaled by dpi/160. At 320 dpi the bar is 1536,
			// so the 1200x1920 screen above stays a plain tablet.
			float hi_res = Mathf.Min(Screen.width, Screen.height);
			float ppi = Screen.dpi;
			float scale_dpi = ppi / 160.0f;

			// Try to match the nexus 7 !
			return 6 <= size_in && hi_res >= 768 * scale_dpi;
		}
	}

	void Awake() {
		// Shared prefix for the iOS product and achievement identifiers; the leaderboard uses it
		// with its trailing dot trimmed.
		string prefix = "com.renrivan.game.WordsMishMash.";

		PluginScript mma = SuckLess.Get<PluginScript>(gameObject);
		mma.mmusia = true;
		mma.tracker = true;
		mma.gameCenter = true;
		mma.pub = true;
		mma.cloud = true;
		/* IOS ET ANDROID  -------------------------------- */
		mma.inApp = false;
		mma.listInApp = new List<InApp>{
			new InApp{
				identifier = prefix + "InApp1",
				price = "DOL 0.99"},
			new InApp{
				identifier = prefix + "InApp2",
				price = "DOL 1.99"},
			new InApp{
				identifier = prefix + "InApp3",
				price = "DOL 3.99"}
		};

		mma.listPub = new List<Pub>{
			new Pub{identifier = "ADMOB_BANNER_PHONE_ID",
				type = AdType.BANNER, posX = AdPos.CENTER_HORIZONTAL, posY = AdPos.TOP,
				isiPad = false},
			new Pub{identifier = "ADMOB_SQUARE_PHONE_ID",
				type = AdType.SQUARE, posX = AdPos.CENTER_HORIZONTAL, posY = AdPos.TOP,
				isiPad = false},
			new Pub{identifier = "ADMOB_BANNER_IPAD_ID",
				type = AdType.BANNER, posX = AdPos.CENTER_HORIZONTAL, posY = AdPos.TOP,
				isiPad = true},
			new Pub{identifier = "ADMOB_SQUARE_IPAD_ID",
				type = AdType.SQUARE, posX = AdPos.CENTER_HORIZONTAL, posY = AdPos.TOP,
				isiPad = true}
		};
		/* ANDROID  -------------------------------- */
		switch(screenSize)
		{
		// Only the Android banners depend on screen size, and each case builds a single
		// top-centred banner.
		case ScreenSize.BigTablet:
			mma.listPubAndroid = new List<PubAndroid>{
				new PubAndroid{identifier ="ADMOB_ANDROID_BIG_TABLET_BANNER_ID",
					type = AdType.BANNER, posX = AdPos.CENTER_HORIZONTAL, posY = AdPos.TOP}
			};
			break;
		case ScreenSize.Tablet:
			mma.listPubAndroid = new List<PubAndroid>{
				new PubAndroid{identifier ="ADMOB_ANDROID_TABLET_BANNER_ID",
					type = AdType.BANNER, posX = AdPos.CENTER_HORIZONTAL, posY = AdPos.TOP}
			};
			break;
		default:
			mma.listPubAndroid = new List<PubAndroid>{
				new PubAndroid{identifier ="ADMOB_ANDROID_PHONE_BANNER_ID",
					type = AdType.BANNER, posX = AdPos.CENTER_HORIZONTAL, posY = AdPos.TOP}
			};
			break;
		}

		/* Interstitial -------------------------------- */
		string id = "ADMOB_INTERSTITIAL_ID";
		// The ad is registered before the preload call, so there is an interstitial to preload.
		AndroidPlugin.Adskit.addInterstitialAd(id);
		AndroidPlugin.Adskit.preloadInterstitialAd(0);
		/* FIN ANDROID  -------------------------------- */

		mma.idenTrackerIOS = "TRACKER_ID_IOS";
		mma.idenTrackerAndroid = "TRACKER_ID_ANDROID";

		mma.idApp = "APP_STORE_ID";

		mma.InMobiAppId = string.Empty;

		mma.listAchievements = new List<Achievement>{
			/* Words found */
			new Achievement{	idIOS = prefix + "Found20words", idAndroid="ACHIEVEMENT_FOUND_20_WORDS_ID"},		//20
			new Achievement{	idIOS = prefix + "Found500words", idAndroid="ACHIEVEMENT_FOUND_500_WORDS_ID"},	//500
			new Achievement{	idIOS = prefix + "Found2000words", idAndroid="ACHIEVEMENT_FOUND_2000_WORDS_ID"},	//2000
			new Achievement{	idIOS = prefix + "Found10000words", idAndroid="ACHIEVEMENT_FOUND_10000_WORDS_ID"},	//10000

			/* Stars */
			new Achievement{	idIOS = prefix + "100Stars", idAndroid="ACHIEVEMENT_100_STARS_ID"},
			new Achievement{	idIOS = prefix + "2000Stars", idAndroid="ACHIEVEMENT_2000_STARS_ID"},
			new Achievement{	idIOS = prefix + "10000Stars", idAndroid="ACHIEVEMENT_10000_STARS_ID"}
		};

		mma.listLeaderboards = new List<Leaderboard>{
			new Leaderboard{	idIOS = prefix.TrimEnd('.'), idAndroid="LEADERBOARD_ID"}
		};

		mma.GoogleApplicationId = "GOOGLE_APPLICATION_ID";

		mma.GooglePlayGamesLogged = true;
	}
}
