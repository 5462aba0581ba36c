/*
 * End-to-end checks read the plugin lines the game prints for sign-in, achievements, leaderboard,
 * rating, sharing, ads and cloud saves. PublisherRules calls the purchase, cloud merge and
 * achievement code in-process, using a PluginScript that holds seven achievements.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PublisherTests {
	[Fact]
	public void GooglePlaySignsInOutAndGreysItsButtons() {
		using (var g = new Game()) {
			Assert.Contains("Plugin: signed in", g.Said);
			var s = g.Do("tap GoogleSign");
			Assert.True(s.Has("Log out") && s.Has("Achievements") && s.Has("Leaderboard"));
			s = g.Do("tap Connection");
			Assert.Contains("Plugin: signed out", g.Said);
			// While signed out, Achievements and Leaderboard show dimmed.
			Assert.True(s.Has("Log in") && s.Has("Achievements (dim)") && s.Has("Leaderboard (dim)"));
			Assert.True(g.Do("tap Connection").Has("Log out"));
			g.Quit();
			Assert.Equal("0", g.Prefs()["firstLaunch"]);
			g.Start();
			// With firstLaunch saved as 0, a restart does not sign in.
			Assert.DoesNotContain("signed in", g.Said);
			Assert.True(g.Do("tap GoogleSign").Has("Log in"));
			g.Do("tap Close", "key l", "tap fr");
			Assert.True(g.Do("tap GoogleSign").Has("Connexion"));
		}
	}

	[Fact]
	public void WordsStarsAndLettersFeedAchievementsAndLeaderboard() {
		using (var g = new Game()) {
			var s = g.Level();
			var w = s.Words[0];
			g.Do(s.Drag(w));
			// A found word adds one to the word achievement and sends its length as the
			// leaderboard score.
			Assert.Contains("Plugin: achievement ACHIEVEMENT_FOUND_500_WORDS_ID +1", g.Said);
			Assert.Contains("Plugin: score " + w.Length + " to LEADERBOARD_ID", g.Said);
			g.Do("key w", "wait 1", "key p", "key escape", "tap Home", "tap GoogleSign", "tap Achievements");
			// The trailing space keeps =1 from matching =10 or more.
			Assert.Contains("ACHIEVEMENT_FOUND_20_WORDS_ID=1 ", g.Said);
			// One 3-star win counts 3 toward the star achievement.
			Assert.Contains("ACHIEVEMENT_100_STARS_ID=3", g.Said);
			g.Do("tap Leaderboard");
			Assert.Contains("Plugin: leaderboard: LEADERBOARD_ID=" + w.Length, g.Said);
		}
	}

	[Fact]
	public void RateOnOddTensShareOnEvenOnes() {
		using (var g = new Game("Level=9")) {
			g.Level();
			// Winning level 9 and tapping Next brings up the rate question three seconds later.
			g.Do("key w", "wait 1", "tap Next");
			Assert.Equal("InGame + AskForRate", g.Do("wait 3").Name);
			g.Do("tap Yes");
			Assert.Contains("Plugin: rate page opened", g.Said);
			g.Quit();
			// Answering Yes turns further rate questions off.
			Assert.Equal("0", g.Prefs()["do_ask_for_rate"]);
		}
		// With rate questions already off, the same kind of win asks to share instead.
		using (var g = new Game("Level=29", "ask_for_index=2", "do_ask_for_rate=0")) {
			g.Level();
			g.Do("key w", "wait 1", "tap Next");
			Assert.Equal("InGame + AskForShare", g.Do("wait 3").Name);
			Assert.Equal("InGame", g.Do("tap No").Name);
			g.Do("key escape", "tap Home", "tap Play", "tap Normal", "wait 1", "key w", "wait 1", "tap Next");
			Assert.Equal("InGame", g.Do("wait 3").Name);
			g.Quit();
			// Asking the question moved ask_for_index on by one, from 2 to 3.
			Assert.Equal("3", g.Prefs()["ask_for_index"]);
		}
	}

	[Fact]
	public void HomeButtonsCallThePublisher() {
		using (var g = new Game("Lang=fr")) {
			g.Do("tap More Games");
			Assert.Contains("Plugin: more games shown", g.Said);
			Assert.Contains("Plugin: interstitial shown: ADMOB_INTERSTITIAL_ID", g.Said);
			g.Do("tap Facebook");
			Assert.Contains("Plugin: Facebook page RenriVan opened", g.Said);
			g.Do("tap Share");
			Assert.Contains("Plugin: share \"Je joue", g.Said);
		}
	}

	[Fact]
	public void TheBannerShowsInGameAndOnQuitButNeverAfterAPurchase() {
		using (var g = new Game(BonusTests.Unlocked)) {
			Assert.Contains("Plugin: interstitial preloaded: ADMOB_INTERSTITIAL_ID", g.Said);
			Assert.DoesNotContain("banner", g.Said);
			g.Level();
			// Checked in Output, since Level runs three commands and Said keeps only the last
			// one's text.
			Assert.Contains("Plugin: banner shown: ADMOB_ANDROID_PHONE_BANNER_ID", g.Output.ToString());
			g.Do("key s");
			// Opening the shop hides the banner, and closing it shows the banner again.
			Assert.Contains("Plugin: banner hidden", g.Said);
			g.Do("tap Close");
			Assert.Contains("Plugin: banner shown", g.Said);
			g.Do("key escape", "tap Home");
			Assert.Contains("Plugin: banner hidden", g.Said);
			g.Do("key escape");
			// Escape on Home opens the quit panel, which shows the banner.
			Assert.Contains("Plugin: banner shown", g.Said);
		}
		using (var g = new Game("UsedInApp=1")) {
			g.Level();
			g.Do("key escape", "tap Home", "key escape");
			// With UsedInApp=1, no banner line appears anywhere in the run.
			Assert.DoesNotContain("banner", g.Output.ToString());
		}
	}

	[Fact]
	public void TheCloudGivesProgressBack() {
		using (var g = new Game()) {
			g.Level();
			g.Do("key w", "wait 1");
			g.Quit();
			Assert.Equal("4", g.Prefs("Cloud.txt")["Money"]);
			File.Delete(Path.Combine(g.Dir, "PlayerPrefs.txt"));
			g.Start();
			g.Quit();
			// With PlayerPrefs.txt deleted, the restart takes the money back from the cloud, while
			// the level stays at 1.
			Assert.Equal("4", g.Prefs()["Money"]);
			Assert.Equal("1", g.Prefs()["Level"]);
		}
	}
}

[Collection("rules")]
public class PublisherRules {
	static GameObject Plugin() {
		var go = new GameObject("Plugin");
		var p = go.AddComponent<PluginScript>();
		// Seven achievements named A0 to A6, for the code to report by.
		p.listAchievements = Enumerable.Range(0, 7).Select(i => new Achievement { idAndroid = "A" + i }).ToList();
		return go;
	}

	[Fact]
	public void ABoughtPackAddsItsCoinsAndStopsAds() {
		Rules.Init();
		var go = Plugin();
		go.AddComponent<MyInApp>();
		var p = go.GetComponent<PluginScript>();
		Pref.I.Money.Value = 0;
		Pref.I.UsedInApp.Value = false;
		// Without answerPaid, the purchase adds nothing.
		p.showBuyFeature(MyInApp.ids[1], "", "", "");
		Assert.Equal(0, Pref.I.Money.Value);
		p.answerPaid = true;
		p.showBuyFeature("unknown", "", "", "");
		Assert.Equal(0, Pref.I.Money.Value);
		p.showBuyFeature(MyInApp.ids[1], "", "", "");
		// Pack ids[1] is worth 2000 coins and marks the player as having bought.
		Assert.Equal(2000, Pref.I.Money.Value);
		Assert.True(Pref.I.UsedInApp.Value);
		go.GetComponent<MyInApp>().OnInApp(true, InAppType.InAppCanceled, MyInApp.ids[0]);
		Assert.Equal(2000, Pref.I.Money.Value);
	}

	[Fact]
	public void ValidIdsAndTheirCoins() {
		var shop = new GameObject("InApp").AddComponent<MyInApp>();
		Assert.Equal(new[] { 500, 2000, 10000 }, MyInApp.ids.Select(shop.CoinsValue));
		Assert.True(MyInApp.ids.All(shop.ValidID));
		// Only the listed ids are valid, and an unknown id is worth 0.
		Assert.False(shop.ValidID("com.renrivan.game.WordsMishMash.InApp4"));
		Assert.Equal(0, shop.CoinsValue("x"));
	}

	[Fact]
	public void CloudValuesMergeByKind() {
		Rules.Init();
		var cloud = Plugin().AddComponent<MyCloud>();
		var b = Memory.Get("rule cloud bool", true);
		var i = Memory.Get("rule cloud int", 5);
		var s = Memory.Get("rule cloud string", "a");
		foreach (var v in new[] { "rule cloud bool/0", "rule cloud int/3", "rule cloud string/b" }) cloud.gameObject.SendMessage("OnCloudChange", v);
		Assert.True(b.Value);
		Assert.Equal(5, i.Value);
		// Cloud values arrive as "key/value": a true bool stays true on a cloud 0, a higher int is
		// kept, and a string takes the cloud's value.
		Assert.Equal("b", s.Value);
		b.Value = false;
		foreach (var v in new[] { "rule cloud bool/1", "rule cloud int/9" }) cloud.gameObject.SendMessage("OnCloudChange", v);
		Assert.True(b.Value);
		// A false bool turns true on a cloud 1, and a larger cloud int wins.
		Assert.Equal(9, i.Value);
	}

	[Fact]
	public void AchievementsGetTheGainSinceTheLastValue() {
		Rules.Init();
		Plugin();
		var p = Memory.Get("rule achiev", 10);
		new Achiev.Progress("x", 2, 20, p);
		var output = Console.Out;
		var said = new StringWriter();
		// Plugin lines go to the console, so the console is captured here and restored afterwards.
		Console.SetOut(said);
		p.Value = 13;
		p.Value = 20;
		Console.SetOut(output);
		// Each report is the gain since the last value: 10 to 13 gives +3, and 13 to 20 gives +7.
		Assert.Equal("Plugin: achievement A1 +3\nPlugin: achievement A1 +7\n", said.ToString().Replace("\r", ""));
	}
}
