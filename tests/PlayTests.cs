/*
 * End-to-end play checks drive a level by drags and waits, then read the found words, clock,
 * sounds, panels and saved totals. PlayRules checks word finding, drag snapping, level loading,
 * star thresholds and the timer in-process on small boards.
 */
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PlayTests {
	[Fact]
	public void PlayThenNormalStartsALevel() {
		using (var g = new Game()) {
			var s = g.Level();
			Assert.Equal("InGame", s.Name);
			Assert.InRange(s.H, 6, 8);
			Assert.InRange(s.Words.Length, 5, 7);
			Assert.True(s.Has("00:01"));
			Assert.True(g.Do("wait 3").Has("00:04"));
		}
	}

	[Fact]
	public void DraggingAWordEitherWayFindsIt() {
		using (var g = new Game()) {
			var s = g.Level();
			string a = s.Words[0], b = s.Words[1];
			// b's end cells come from the screen as it was before any drag.
			var c = s.Find(b);
			g.Do(s.Drag(a));
			Assert.Contains("Sound: slide", g.Said);
			var e = g.Do(s.Drag(b, true));
			Assert.True(e.Has(a + " (dim)") && e.Has(b + " (dim)"));
			// Found letters print in lower case, at both ends of b.
			Assert.True(char.IsLower(e.Letter(c[0], c[1])) && char.IsLower(e.Letter(c[2], c[3])));
			// The line runs in drag order, from b's last cell back to its first.
			Assert.True(e.Has("line " + c[2] + "," + c[3] + " - " + c[0] + "," + c[1]));
			// Dragging a word that was already found plays hiss and adds nothing.
			g.Do(s.Drag(a, true));
			Assert.Contains("Sound: hiss", g.Said);
			g.Quit();
			Assert.Equal("2", g.Prefs()["AccWords"]);
			// Totals count each word once: two words and the sum of their letters.
			Assert.Equal("" + (a.Length + b.Length), g.Prefs()["AccLetters"]);
		}
	}

	[Fact]
	public void AWrongDragFadesAndCountsNothing() {
		using (var g = new Game()) {
			var s = g.Level();
			var w = s.Words.OrderBy(k => k.Length).Last();
			var c = s.Find(w);
			int dx = System.Math.Sign(c[2] - c[0]), dy = System.Math.Sign(c[3] - c[1]);
			// Stops one cell short of the end, so CASTLE would be dragged as CASTL.
			var e = g.Do("drag " + c[0] + " " + c[1] + " " + (c[2] - dx) + " " + (c[3] - dy));
			// The log brackets the selected cells, as in "[CASTL]E".
			Assert.Contains("[" + w.Substring(0, w.Length - 1) + "]" + w.Last(), g.Said);
			Assert.Contains("Sound: hiss", g.Said);
			Assert.DoesNotContain(e.Lines, l => l.StartsWith("line"));
			Assert.True(e.Has(w));
			g.Quit();
			Assert.False(g.Prefs().ContainsKey("AccWords"));
		}
	}

	[Fact]
	public void FindingEveryWordWinsAndNextStartsANewLevel() {
		using (var g = new Game()) {
			var s = g.Level();
			// Every word is found within the first seconds, well under 60 s, which is worth 3
			// stars.
			foreach (var w in s.Words) g.Do(s.Drag(w));
			var e = g.Do("wait 2");
			Assert.Equal("InGame + EndGame", e.Name);
			Assert.True(e.Has("stars: 3 of 3"));
			var next = g.Do("tap Next", "wait 1");
			Assert.Equal("InGame", next.Name);
			Assert.NotEqual(s.Rows, next.Rows);
			// Waiting 190 s before winning goes past 180 s, so the win earns no stars.
			Assert.True(g.Do("wait 190", "tap ForceWin", "wait 6").Has("stars: 0 of 3"));
			g.Do("key p", "wait 1");
			Assert.Equal("InGame + EndGame", g.Do("key w", "wait 1").Name);
			g.Quit();
			var p = g.Prefs();
			Assert.Equal("3", p["Level"]);
			Assert.Equal("6", p["AccStars"]);
			Assert.Equal("9", p["Money"]);
		}
	}

	[Fact]
	public void TheClockStopsUnderPauseAndShop() {
		using (var g = new Game("Level=6", "tuto_1=1", "tuto_2=1", "tuto_3=1", "tuto_-1=1")) {
			g.Level();
			Assert.True(g.Do("wait 3").Has("00:04"));
			g.Do("key escape", "wait 5");
			// The five seconds waited under pause do not reach the clock.
			Assert.True(g.Do("tap Continue").Has("00:06"));
			g.Do("tap Shop", "wait 5");
			Assert.True(g.Do("tap Close").Has("00:07"));
		}
	}

	[Fact]
	public void TheAppGoingToTheBackgroundPausesAGame() {
		using (var g = new Game()) {
			g.Level();
			var s = g.Do("background");
			Assert.Equal("InGame + Pause", s.Name);
			// Reads the clock as the one mm:ss line, which must still show the same time after
			// five seconds.
			var clock = s.Lines.Single(l => Regex.IsMatch(l, @"^\d\d:\d\d$"));
			Assert.True(g.Do("wait 5").Has(clock));
		}
	}

	[Fact]
	public void OnlyTheScreenOnTopTakesTouches() {
		using (var g = new Game()) {
			var s = g.Level();
			var p = g.Do("key escape");
			Assert.Equal("InGame + Pause", p.Name);
			// Lines[1] lists the panel's buttons, none of them from the level.
			Assert.Equal("buttons: Close, Continue, Home, Other Games, Sound", p.Lines[1]);
			g.Do(s.Drag(s.Words[0]));
			Assert.Contains("the grid takes no touch", g.Said);
			g.Do("tap Pause");
			Assert.Contains("nothing to tap: Pause", g.Said);
			Assert.Equal("Home", g.Do("tap Home").Name);
			Assert.DoesNotContain("Play", g.Do("key l").Lines[1]);
		}
	}
}

[Collection("rules")]
public class PlayRules {
	/// <summary>
	/// A 4×4 board: CAT runs right on row 0, COW goes down the diagonal, and GOD runs right to left
	/// on row 3.
	/// </summary>
	static string[] rows = { "CATX", "XOXX", "XXWX", "DOGX" };

	[Fact]
	public void FindWordAndCurrentWordTakeBothDirectionsAndNoFoundWord() {
		var ig = Rules.Board(new[] { "CAT", "COW", "GOD" }, rows);
		Assert.Equal(new[] { ig.cells[0, 0], ig.cells[1, 1], ig.cells[2, 2] }, ig.FindWord("COW"));
		Assert.Equal(ig.cells[3, 2], ig.FindWord("GOD")[0]);
		Assert.Null(ig.FindWord("DOT"));
		// Dragged from T back to C, the partial word reads in drag order, while the current word
		// also matches backwards.
		ig.start = ig.cells[0, 2];
		ig.end = ig.cells[0, 0];
		Assert.Equal("TAC", ig.PartialWord());
		Assert.Equal("CAT", ig.CurrentWord());
		ig.words_found.Add("CAT");
		ig.start = ig.cells[0, 0];
		ig.end = ig.cells[0, 2];
		// A found word is no longer current, and a start equal to the end gives nothing.
		Assert.Null(ig.CurrentWord());
		ig.end = ig.cells[0, 0];
		Assert.Null(ig.CurrentWord());
	}

	[Fact]
	public void ASkewedDragSnapsToALine() {
		var ig = Rules.Board(new[] { "COW" }, rows);
		ig.start = ig.cells[0, 0];
		ig.end = ig.cells[1, 2];
		// An offset of 2 columns and 1 row snaps to the diagonal with 3 cells; 1 column and 3 rows
		// gives 4 cells.
		Assert.Equal("COW", ig.PartialWord());
		Assert.Equal("COW", ig.CurrentWord());
		ig.end = ig.cells[3, 1];
		Assert.Equal("COWX", ig.PartialWord());
		Assert.Null(ig.CurrentWord());
	}

	[Fact]
	public void LoaderCutsHeightsOverEight() {
		Rules.Init();
		Pref.I.Lang.Value = "zz";
		var e = Loader.Load();
		// Runs the loading coroutine to its end.
		while (e.MoveNext()) { }
		Assert.Equal(2, Loader.levels.Length);
		// The zz file yields two levels, and the first one is cut to height 8.
		Assert.Equal(8, Loader.levels[0].h);
		Assert.Equal(3, Loader.levels[0].w);
		Assert.Equal("Y", Loader.levels[0].board[8, 0]);
		Assert.Equal(new[] { "ABC", "YZA" }, Loader.levels[0].words);
		Assert.Equal("Z", Loader.levels[1].board[1, 0]);
		Assert.Equal(new[] { "XZ" }, Loader.levels[1].words);
		Pref.I.Lang.Value = "en";
	}

	[Fact]
	public void StarsDropEverySixtySeconds() {
		var end = new GameObject("EndGame").AddComponent<EndGame>();
		// One star is lost per full 60 s: 59.9 s still gives 3, 120 s gives 1, and 180 s or more
		// gives 0.
		foreach (var (t, n) in new[] { (0f, 3), (59.9f, 3), (60f, 2), (119.9f, 2), (120f, 1), (180f, 0), (1000f, 0) }) {
			Assert.Equal(n, Rules.Call(end, "NbStars", t));
		}
	}

	[Fact]
	public void TimerStopsWhilePaused() {
		var t = new Timer();
		Time.time = 10;
		Assert.Equal(0, t.Elapsed());
		Time.time = 15;
		t.Pause();
		Time.time = 30;
		Assert.Equal(5, t.Elapsed());
		t.Continue();
		// A second Continue changes nothing: 5 s before the pause plus 2 s after gives 7.
		t.Continue();
		Time.time = 32;
		Assert.Equal(7, t.Elapsed());
	}
}
