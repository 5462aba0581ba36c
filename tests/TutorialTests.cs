/*
 * Checks the tutorial and the hard-mode unlock with a scripted game driver and with unit-level
 * rule checks. TutorialTests sends commands such as "tap", "wait", "key" and drags to a Game, then
 * reads the resulting Screen lines, the sounds in Said and the prefs saved after Quit.
 * TutorialRules calls the Tutorial's Next through Rules.Call and shows how PointingArrow reacts to
 * the current level and the tuto_ memory flags.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests {
	/// <summary>
	/// Returns the first line starting with the prefix, or null when none does, so tests can assert
	/// that a hand or arrow is absent.
	/// </summary>
	static string At(Screen s, string what) {
		return s.Lines.FirstOrDefault(l => l.StartsWith(what));
	}

	[Fact]
	public void HardModeOpensAfterLevelFiveAndTapesTheWords() {
		using (var g = new Game("Level=5")) {
			var d = g.Do("tap Play");
			Assert.True(d.Has("Hard (dim)"));
			Assert.Contains("Hard (locked)", d.Lines[1]);
			Assert.True(g.Do("tap Hard").Has("Hard mode opens after level 5"));
			Assert.Equal("Home + Difficulty", g.Screen.Name);
			// Waiting 5 seconds must clear the locked-hard-mode message.
			Assert.False(g.Do("wait 5").Has("Hard mode opens after level 5"));
		}
		using (var g = new Game("Level=6")) {
			Assert.DoesNotContain("locked", g.Do("tap Play").Lines[1]);
			var s = g.Do("tap Hard", "wait 1");
			var words = s.LevelWords();
			// At level 6 each level word shows as "(taped)". Dragging the first word plays the
			// adhesif sound, removes one "(taped)" line and leaves that word dimmed.
			Assert.Equal(words.Length, s.Lines.Count(l => l == "(taped)"));
			g.Do(s.Drag(words[0]));
			Assert.Contains("Sound: adhesif", g.Said);
			Assert.Equal(words.Length - 1, g.Screen.Lines.Count(l => l == "(taped)"));
			Assert.True(g.Screen.Has(words[0] + " (dim)"));
		}
	}

	[Fact]
	public void TheTutorialShowsAWordThenEachBonusInTurn() {
		using (var g = new Game()) {
			var s = g.Level();
			Assert.Null(At(s, "hand"));
			Assert.Equal("buttons: Pause, Shop (locked), Bonus Reveal First (locked), Bonus Ninja (locked), Bonus Density (locked), SwapTheme, ForceWin", s.Lines[1]);
			var paths = s.Words.Select(s.Cells).ToArray();
			// The hand may appear at any of four checks, first after 4 seconds and then every 0.7.
			// "hand at " is 8 characters, so Substring(8) leaves "x,y", which must lie on some
			// word's cells.
			for (int i = 0; i < 4; i++) {
				var h = At(g.Do(i == 0 ? "wait 4" : "wait 0.7"), "hand at ");
				if (h == null) continue;
				var xy = h.Substring(8).Split(',').Select(int.Parse).ToArray();
				Assert.Contains(paths, p => p.Contains((xy[0], xy[1])));
			}
			g.Do("tap Bonus Ninja");
			// Tapping Ninja during the word step must not play the ninja sound.
			Assert.DoesNotContain("Sound: ninja", g.Said);
			g.Do(s.Drag(s.Words[0]), "wait 3");
			Assert.Null(At(g.Do("wait 3"), "hand"));
			// Each solved level followed by Next points an arrow at the next bonus, first Ninja
			// and then Reveal First. Replacing " (locked)" with "!" makes the "bonus," check fail
			// while that button is still locked.
			foreach (var bonus in new[] { "Bonus Ninja", "Bonus Reveal First" }) {
				var e = g.Do("key w", "wait 1", "tap Next", "wait 3");
				Assert.Equal("arrow at " + bonus, At(e, "arrow"));
				Assert.Contains(bonus + ",", e.Lines[1].Replace(" (locked)", "!"));
				Assert.Null(At(g.Do("tap " + bonus, "wait 1"), "arrow"));
			}
			s = g.Do("key w", "wait 1", "tap Next", "wait 1");
			var words = s.Words;
			foreach (var w in words.Take(5)) g.Do(s.Drag(w));
			var a = g.Do("wait 3");
			// The Density arrow is only checked when the level has more than five words, after
			// five have been dragged.
			if (words.Length > 5) {
				Assert.Equal("arrow at Bonus Density", At(a, "arrow"));
				Assert.Contains("Shop (locked)", a.Lines[1]);
				g.Do("tap Bonus Density");
			}
			Assert.Contains("buttons: Pause, Shop, ", g.Do("key escape", "tap Home", "tap Play", "tap Normal", "wait 1").Lines[1]);
			g.Quit();
			Assert.Equal(new[] { "1", "1", "1" }, new[] { "tuto_1", "tuto_2", "tuto_3" }.Select(k => g.Prefs()[k]));
		}
		using (var g = new Game("Level=6", "tuto_1=1", "tuto_2=1", "tuto_3=1")) {
			// With all three flags set at level 6, hard mode points at Show All. Tapping it saves
			// tuto_-1, and after a restart no arrow appears.
			Assert.Equal("arrow at Bonus Show All", At(g.Do("tap Play", "tap Hard", "wait 3"), "arrow"));
			Assert.Null(At(g.Do("tap Bonus Show All"), "arrow"));
			g.Quit();
			Assert.Equal("1", g.Prefs()["tuto_-1"]);
			g.Start();
			Assert.Null(At(g.Do("tap Play", "tap Hard", "wait 3"), "arrow"));
		}
	}
}

[Collection("rules")]
public class TutorialRules {
	[Fact]
	public void TutorialStatesComeInOrder() {
		// Disabled so Next can be called directly. The last pair checks that Done maps to itself.
		var t = new GameObject("Tutorial").AddComponent<Tutorial>();
		t.enabled = false;
		var order = new[] { Tutorial.State.BEFORE, Tutorial.State.Teach_Word, Tutorial.State.Teach_Ninja, Tutorial.State.Teach_FirstLetter,
			Tutorial.State.Teach_Density, Tutorial.State.Teach_Reveal, Tutorial.State.Done, Tutorial.State.Done };
		for (int i = 0; i + 1 < order.Length; i++) Assert.Equal(order[i + 1], Rules.Call(t, "Next", order[i]));
	}

	/// <summary>
	/// Builds a Tuto object with an Arrow sprite child and a Target carrying Inactive, aims it for
	/// the given level, then runs the engine for half a second.
	/// </summary>
	static (PointingArrow, GameObject) Arrow(int lvl) {
		var go = new GameObject("Tuto");
		new GameObject("Arrow").transform.parent = go.transform;
		go.transform.Find("Arrow").gameObject.AddComponent<UISprite>();
		var target = new GameObject("Target");
		target.AddComponent<Inactive>();
		var pa = go.AddComponent<PointingArrow>();
		pa.Target(lvl, target);
		Engine.Run(0.5f);
		return (pa, target);
	}

	[Fact]
	public void APointingArrowSkipsATutorialDoneOrALevelPassed() {
		Rules.Init();
		Rules.Clear();
		new GameObject("Tutorial").AddComponent<Tutorial>().enabled = false;
		Pref.I.Level.Value = 9;
		Memory.Get("tuto_7", false).Value = true;
		// Level 7 has its flag set and level 8 is below the current level 9. For both, the arrow
		// component evaluates false, Inactive is removed and the flag reads true.
		foreach (var lvl in new[] { 7, 8 }) {
			var (pa, target) = Arrow(lvl);
			Assert.False(pa);
			Assert.Null(target.GetComponent<Inactive>());
			Assert.True(Memory.Get("tuto_" + lvl, false).Value);
		}
		// Level 10 is still ahead, so the arrow stays, the target remains inactive-false and
		// tuto_10 stays unset.
		var (waiting, locked) = Arrow(10);
		Assert.True(waiting);
		Assert.False(locked.GetComponent<Inactive>().state);
		Assert.False(Memory.Get("tuto_10", false).Value);
	}
}
