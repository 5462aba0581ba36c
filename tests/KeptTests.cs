using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class KeptTests {
	[Fact]
	public void ProgressIsKeptBetweenRuns() {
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
	public void F9WritesTheFirstScreenshotNumberNotTaken() {
		using (var g = new Game()) {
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
	public void AutoPlayFindsEveryWordAndWinsNothing() {
		Rules.NewScene();
		Preview.I.RestoreIngame();
		InGame.I.MakeLevel();
		Automata.I.Show(InGame.I);
		Engine.Run(1);
		Grid.I.gameObject.AddComponent<AutoPlay>().fast = true;
		Engine.Run(10);
		Assert.Equal(InGame.I.words.OrderBy(w => w), InGame.I.words_found.OrderBy(w => w));
		Assert.True(InGame.I.has_won);
		Assert.Null(Automata.I.popup);
	}

	[Fact]
	public void TranslationCheckScoresEveryLanguage() {
		Rules.NewScene();
		var t = GameObject.Find("Test_Traduction").GetComponent<Test_Traduction>();
		t.RunTest();
		Engine.Run(1);
		Assert.Equal(t.langs.Length, t.tests.Length);
		Assert.All(t.tests, v => Assert.Equal(100f, v));
		Assert.All(t.totals, n => Assert.Equal(29, n));
	}

	[Fact]
	public void SmartRandomDoesNotRepeatWithinItsHistory() {
		var r = new SmartRandom(5);
		var drawn = Enumerable.Range(0, 200).Select(i => r.Int(8)).ToArray();
		for (int i = 0; i < drawn.Length; i++) Assert.DoesNotContain(drawn[i], drawn.Skip(i + 1).Take(5));
	}

	[Fact]
	public void PersistantLoadsTheKeptValueAndSaysOnlyChanges() {
		Rules.Init();
		PlayerPrefs.SetInt("rule kept", 7);
		var p = Memory.Get("rule kept", 1);
		Assert.Equal(7, p.Value);
		int calls = 0;
		p.OnChange += v => calls++;
		p.Value = 7;
		Assert.Equal(0, calls);
		p.Value = 8;
		Assert.Equal(1, calls);
		Assert.Equal(8, PlayerPrefs.GetInt("rule kept", 0));
	}
}
