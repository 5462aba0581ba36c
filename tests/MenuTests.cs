/*
 * End-to-end menu checks drive the Home, Pause, Language, About and Quit panels by taps and key
 * shortcuts. MenuRules tests the text lookup, label translation, language index and clock format
 * in-process, one test at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests {
	[Fact]
	public void PauseStopsAndGoesOnOrHome() {
		using (var g = new Game()) {
			g.Level();
			Assert.Equal("InGame + Pause", g.Do("tap Pause").Name);
			Assert.Equal("InGame", g.Do("tap Close").Name);
			Assert.Equal("InGame + Pause", g.Do("key escape").Name);
			// Key c acts as Continue on the pause panel.
			Assert.Equal("InGame", g.Do("key c").Name);
			g.Do("key escape", "tap Other Games");
			Assert.Contains("Plugin: other games shown", g.Said);
			Assert.Equal("Home", g.Do("tap Home").Name);
			g.Quit();
			// Leaving a level for Home without winning keeps level 1 saved.
			Assert.Equal("1", g.Prefs()["Level"]);
		}
	}

	[Fact]
	public void ALanguageChangesTextsFlagFontsAndLevels() {
		using (var g = new Game()) {
			g.Do("key l", "tap fr");
			Assert.True(g.Screen.Has("Jouer"));
			// Lines[1] carries the flag name, such as flag_fr.
			Assert.Contains("Language: flag_fr", g.Screen.Lines[1]);
			Assert.Contains(g.Do("key l", "tap About").Lines, l => l.StartsWith("Words MishMash est un jeu"));
			g.Do("tap Close", "key l");
			Assert.True(g.Screen.Has("Actualités"));
			var fr = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", "fr.txt"));
			var s = g.Do("tap Close", "tap Play", "tap Normal", "wait 1");
			// Each level word must be a line of fr.txt, so French levels come from the French
			// file.
			Assert.All(s.Words, w => Assert.Contains(w, fr));
			g.Do("key escape", "tap Home");
			foreach (var lg in Language.langs) {
				var e = g.Do("key l", "tap " + lg);
				Assert.Contains("Language: flag_" + lg, e.Lines[1]);
				var texts = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Languages", "string-" + lg + ".txt"));
				// The play label is the line after msgid "play"; Substring(8) drops msgstr and its
				// opening quote.
				Assert.True(e.Has(texts[Array.IndexOf(texts, "msgid \"play\"") + 1].Substring(8).TrimEnd('"')));
				// The last screen line names the font: Cyrillic for ru, Greek for el, Latin for
				// every other language.
				Assert.Equal(lg == "ru" ? "font: Font Text Cyrillic" : lg == "el" ? "font: Font Text Greek" : "font: Font Text Latin", e.Lines.Last());
				// Lang is written at once, since the file is read while the game is still running.
				Assert.Equal(lg, g.Prefs()["Lang"]);
			}
			g.Quit();
		}
		using (var g = new Game("Lang=fr")) Assert.True(g.Screen.Has("Jouer"));
		using (var g = new Game("Lang=xx")) {
			// An unknown saved language falls back to English and is saved as en.
			Assert.True(g.Screen.Has("Play"));
			g.Quit();
			Assert.Equal("en", g.Prefs()["Lang"]);
		}
	}

	[Fact]
	public void SoundOffSilencesTheEffects() {
		using (var g = new Game()) {
			g.Do("key l", "tap Sound", "tap Close", "tap Play");
			Assert.DoesNotContain("Sound:", g.Said);
			var s = g.Do("tap Normal", "wait 1");
			// With sound off, neither a found word nor opening the pause panel plays anything.
			g.Do(s.Drag(s.Words[0]), "tap Pause");
			Assert.DoesNotContain("Sound:", g.Said);
			g.Do("tap Sound");
			g.Do("tap Close");
			// Turning sound on inside the pause panel plays a pop on Close.
			Assert.Contains("Sound: pop", g.Said);
			g.Quit();
			Assert.Equal("1", g.Prefs()["Sound"]);
		}
		using (var g = new Game("Sound=0")) {
			g.Do("tap Play");
			Assert.DoesNotContain("Sound:", g.Said);
		}
	}

	[Fact]
	public void AboutPrivacyPolicyAndNews() {
		using (var g = new Game()) {
			g.Do("key l", "tap Privacy Policy");
			Assert.Contains("Open URL: http://www.publisher.example/privacypolicy/", g.Said);
			g.Do("tap Magma News");
			Assert.Contains("Plugin: news shown", g.Said);
			var about = g.Do("tap About");
			Assert.Equal("Home + About", about.Name);
			Assert.Contains(about.Lines, l => l.StartsWith("Words MishMash is a word search game"));
		}
	}

	[Fact]
	public void QuitAsksFirst() {
		using (var g = new Game()) {
			// Escape on Home asks first; both No and Close return to Home.
			Assert.Equal("Home + Quit", g.Do("key escape").Name);
			Assert.Equal("Home", g.Do("tap No").Name);
			g.Do("key escape");
			Assert.Equal("Home", g.Do("tap Close").Name);
			g.Do("key escape", "tap Other Games");
			Assert.Contains("Plugin: other games shown", g.Said);
			// Key c confirms the quit, and the process ends.
			g.Do("key c");
			Assert.Contains("Application quit", g.Said);
			Assert.True(g.Ended);
		}
	}

	[Fact]
	public void BackKeyAndShortcutsGoToTheScreenOnTop() {
		using (var g = new Game()) {
			g.Do("key l", "tap About", "wait 1");
			// Shortcuts act on the top panel, so p does nothing while About is open.
			Assert.Equal("Home + About", g.Do("key p").Name);
			g.Do("tap Close");
			Assert.Equal("Home + Language", g.Do("key l").Name);
			Assert.Equal("Home", g.Do("key escape").Name);
			Assert.Equal("Home + Difficulty", g.Do("key p").Name);
			// Key l does not open Language over Difficulty.
			Assert.Equal("Home + Difficulty", g.Do("key l").Name);
			Assert.Equal("InGame", g.Do("key n", "wait 1").Name);
			Assert.Equal("InGame + EndGame", g.Do("key w", "wait 1").Name);
			// On EndGame, p presses Next.
			Assert.Equal("InGame", g.Do("key p").Name);
			Assert.Contains("EndGame/Next", g.Said);
		}
	}
}

[Collection("rules")]
public class MenuRules {
	[Fact]
	public void TextsReadEntriesOverLinesAndFallBackToEnglishThenTheId() {
		Rules.Init();
		Assert.True(TextManager.LoadLanguage("string-fr"));
		Assert.Equal("Vous aimez Words MishMash ?\nDonnez-lui une note !", TextManager.GetText("ask_rate"));
		Assert.Equal("Je joue à « Words MishMash », un jeu de mots cachés. Essaie-le !", TextManager.GetText("share_msg"));
		// An id with no text comes back unchanged.
		Assert.Equal("no_such_id", TextManager.GetText("no_such_id"));
		Assert.False(TextManager.LoadLanguage("string-xx"));
		Assert.False(TextManager.LoadLanguage(null));
		// After the failed loads, "news" reads in English, not French.
		Assert.Equal("News", TextManager.GetText("news"));
		// Puts the shared TextManager back to English for later tests.
		TextManager.I.SetLanguage("en");
	}

	[Fact]
	public void TranslateFindsTheIdOfAnEnglishLabel() {
		Rules.Init();
		var label = new GameObject("Label").AddComponent<UILabel>();
		label.text = "Other games";
		var t = label.gameObject.AddComponent<Translate>();
		TextManager.I.SetLanguage("fr");
		// Start finds the id whose English text matches the label and shows its French text;
		// Update redraws the label after the language changes.
		Rules.Call(t, "Start");
		Assert.Equal("other_games", t.id);
		Assert.Equal("Autres jeux", label.text);
		TextManager.I.SetLanguage("en");
		Rules.Call(t, "Update");
		Assert.Equal("Other games", label.text);
	}

	[Fact]
	public void LanguageIndexAndTimeShown() {
		Assert.Equal(6, Language.IndexOf("fr"));
		Assert.Equal(0, Language.IndexOf("xx"));
		// Seconds are cut, not rounded: 59.9 shows 00:59, and minutes run past 59, so 3600 s shows
		// 60:00.
		Assert.Equal("00:00", 0.9f.ShowTime());
		Assert.Equal("00:59", 59.9f.ShowTime());
		Assert.Equal("01:01", 61f.ShowTime());
		Assert.Equal("60:00", 3600f.ShowTime());
	}
}
