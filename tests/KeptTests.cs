/*
 * End-to-end and in-process checks that state outlives a single run: prefs survive a restart, and
 * autoplay, the translation report and screenshot numbering behave as expected. The random draws
 * that avoid repeats and the saved values that sit under them are checked too.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class KeptTests {
	[Fact]
	public void ProgressIsKeptBetweenRuns() {
		// Starts unlocked with 1004 coins; the commands change theme, language and sound, so each
		// of these must come back after Start.
		using (var g = new Game(BonusTests.Unlocked.Concat(new[] { "Money=1004" }).ToArray())) {
			g.Level();
			g.Do("key n", "key s", "tap Theme2", "tap Close", "key w", "wait 1", "key escape", "key l", "tap fr", "key l", "tap Sound");
			g.Quit();
			g.Start();
			Assert.True(g.Screen.Has("Jouer"));
			var s = g.Do("tap Play");
			Assert.DoesNotContain("Sound:", g.Said);
			Assert.True(s.Has("Difficile"));
			s = g.Do("tap Normal", "wait 1");
			Assert.Equal(new[] { "8", "5", "4", "5" }, s.Lines.Where(l => l.Length == 1));
			g.Do("key w", "wait 1");
			g.Quit();
			var p = g.Prefs();
			Assert.Equal("8", p["Level"]);
			Assert.Equal("1", p["Theme"]);
			Assert.Equal("12", p["Money"]);
		}
	}

	[Fact]
	public void AutoPlayFindsEveryWordAndWinsNothing() {
		using (var g = new Game()) {
			var s = g.Level();
			// Sixty seconds of autoplay must leave the level on screen with every word dimmed,
			// rather than end it.
			var e = g.Do("autoplay", "wait 60");
			Assert.Equal("InGame", e.Name);
			Assert.All(s.Words, w => Assert.True(e.Has(w + " (dim)")));
		}
	}

	[Fact]
	public void TranslationPrintsAFigurePerLanguage() {
		using (var g = new Game("Lang=fr")) {
			var s = g.Do("translation");
			var figures = g.Said.Split('\n').Where(l => Regex.IsMatch(l, @"^[a-z]+: \d")).ToArray();
			Assert.Equal(22, figures.Length);
			// Languages in Language.langs translate all 29 checked texts; the others miss 27 of
			// them.
			Assert.All(figures, l => Assert.EndsWith(Language.langs.Contains(l.Split(':')[0]) ? ": 100% (0 errors of 29)" : "% (27 errors of 29)", l.TrimEnd('\r')));
			Assert.True(s.Has("Jouer"));
		}
	}

	[Fact]
	public void F9WritesTheFirstScreenshotNumberNotTaken() {
		using (var g = new Game()) {
			// A file already named screenshot1.png makes F9 pick 2 and then 3, and leaves that
			// file in place.
			File.WriteAllText(Path.Combine(g.Dir, "screenshot1.png"), "taken");
			g.Do("key f9");
			Assert.True(File.Exists(Path.Combine(g.Dir, "screenshot2.png")));
			g.Do("key f9");
			Assert.Equal(new[] { "screenshot1.png", "screenshot2.png", "screenshot3.png" },
				Directory.GetFiles(g.Dir, "*.png").Select(Path.GetFileName).OrderBy(f => f));
			Assert.Equal(0x89, File.ReadAllBytes(Path.Combine(g.Dir, "screenshot3.png"))[0]);
		}
	}
}

[Collection("rules")]
public class KeptRules {
	[Fact]
	public void SmartRandomDoesNotRepeatWithinItsHistory() {
		var r = new SmartRandom(5);
		var drawn = Enumerable.Range(0, 200).Select(i => r.Int(8)).ToArray();
		// Each value must be absent from the next five draws, so at every draw at least three of
		// the 8 values are still allowed.
		for (int i = 0; i < drawn.Length; i++) Assert.DoesNotContain(drawn[i], drawn.Skip(i + 1).Take(5));
	}

	[Fact]
	public void PersistantLoadsTheKeptValueAndSaysOnlyChanges() {
		Rules.Init();
		PlayerPrefs.SetInt("rule kept", 7);
		// The value already saved (7) wins over the default of 1.
		var p = Memory.Get("rule kept", 1);
		Assert.Equal(7, p.Value);
		int calls = 0;
		p.OnChange += v => calls++;
		// Setting the same value again raises no OnChange.
		p.Value = 7;
		Assert.Equal(0, calls);
		p.Value = 8;
		Assert.Equal(1, calls);
		Assert.Equal(8, PlayerPrefs.GetInt("rule kept", 0));
	}
}
