/*
 * Checks the four bonuses and the shop in two ways. BonusTests play whole games through Game: each
 * starts from the kept values given, sends the start program's commands and reads the printed
 * screens, then reads the kept values after quitting. BonusRules call the game's classes directly
 * after Rules.Init and set Time.time and Pref.I by hand.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BonusTests {
	// Levels won and tutorials done, as a player who got there has them kept.
	public static readonly string[] Unlocked = { "Level=6", "tuto_1=1", "tuto_2=1", "tuto_3=1", "tuto_-1=1" };

	[Fact]
	public void RevealFirstMarksTheFirstLetterOfThreeWords() {
		using (var g = new Game(Unlocked)) {
			var s = g.Level();
			// Lines[1] is the buttons line. The bonus turns grey at once and is free again four
			// seconds later, past its three-second wait.
			Assert.Contains("Bonus Reveal First (grey)", g.Do("key r").Lines[1]);
			var e = g.Do("wait 4");
			var marked = Enumerable.Range(0, s.H).SelectMany(y => Enumerable.Range(0, s.W).Where(x => e.Mark(x, y) == '+').Select(x => (x, y)));
			// Expects a + mark on exactly the first cell of each of the first three words.
			Assert.Equal(s.Words.Take(3).Select(w => s.Cells(w).First()).OrderBy(c => c), marked.OrderBy(c => c));
			Assert.DoesNotContain("(grey)", e.Lines[1]);
			g.Quit();
			// One use takes the kept count from 5 to 4.
			Assert.Equal("4", g.Prefs()["Bonus Reveal First"]);
		}
	}

	[Fact]
	public void ShowAllTakesTheTapeOffThreeWordsInHardMode() {
		using (var g = new Game(Unlocked)) {
			Assert.DoesNotContain("Bonus Show All", g.Level().Lines[1]);
			g.Do("key f");
			// Show All appears only in hard mode, which tapes five to seven words.
			g.Do("key escape", "tap Home", "tap Play", "tap Hard", "wait 1");
			var taped = g.Screen.Lines.Count(l => l == "(taped)");
			Assert.InRange(taped, 5, 7);
			Assert.Contains("Bonus Show All", g.Screen.Lines[1]);
			var e = g.Do("key f", "wait 3");
			Assert.Equal(taped - 3, e.Lines.Count(l => l == "(taped)"));
			Assert.Equal(3, e.Words.Length);
			g.Quit();
			Assert.Equal("4", g.Prefs()["Bonus Show All"]);
		}
	}

	[Fact]
	public void NinjaSlashesEveryWordLeft() {
		using (var g = new Game(Unlocked)) {
			var s = g.Level();
			var first = s.Words[0];
			g.Do(s.Drag(first));
			var slashes = new HashSet<string>(g.Do("tap Bonus Ninja").Lines.Where(l => l.StartsWith("slash")));
			// Slashes show over time, so lines are gathered over seven more seconds in half-second
			// steps. They are then compared, in PrintGrid's format, with one slash for each word
			// left.
			for (int i = 0; i < 14; i++) slashes.UnionWith(g.Do("wait 0.5").Lines.Where(l => l.StartsWith("slash")));
			var left = s.Words.Skip(1).Select(w => s.Find(w)).Select(c => "slash " + c[0] + "," + c[1] + " - " + c[2] + "," + c[3]);
			Assert.Equal(left.OrderBy(l => l), slashes.OrderBy(l => l));
			g.Quit();
			Assert.Equal("4", g.Prefs()["Bonus Ninja"]);
		}
	}

	[Fact]
	public void DensityDimsTheLettersNoWordLeftUses() {
		using (var g = new Game(Unlocked)) {
			var s = g.Level();
			g.Do(s.Drag(s.Words[0]));
			var used = new HashSet<(int, int)>(s.Words.Skip(1).SelectMany(w => s.Cells(w)));
			var e = g.Do("key d", "wait 3");
			// A cell prints dim exactly when no remaining word uses it.
			for (int y = 0; y < s.H; y++) for (int x = 0; x < s.W; x++) Assert.Equal(!used.Contains((x, y)), e.Mark(x, y) == '.');
			// Four seconds after a second use the bonus still shows grey, unlike Reveal First.
			Assert.Contains("Bonus Density (grey)", g.Do("key d", "wait 4").Lines[1]);
			g.Quit();
			Assert.Equal("4", g.Prefs()["Bonus Density"]);
		}
	}

	[Fact]
	public void TheShopSellsBonusesAndTheSunriseTheme() {
		// 1023 is exactly 5 for Show All, plus 18 for all four, plus 1000 for the sunrise theme,
		// so the next 5-coin bonus finds nothing left.
		using (var g = new Game(Unlocked.Concat(new[] { "Money=1023" }).ToArray())) {
			g.Level();
			Assert.Equal("InGame + Shop", g.Do("key s").Name);
			g.Do("tap Buy Bonus 2", "tap Buy All Bonus", "tap Theme2");
			Assert.Contains("Sound: buy", g.Said);
			var e = g.Do("tap Buy Bonus 1");
			Assert.Contains("Sound: nemoney", g.Said);
			Assert.True(e.Has("Not enough coins"));
			Assert.False(g.Do("wait 3").Has("Not enough coins"));
			Assert.True(g.Screen.Has("0"));
			g.Do("tap Theme1", "wait 1");
			// Choosing Theme1 sets Theme to 0; picking the already bought Theme2 again costs
			// nothing and sets Theme to 1.
			Assert.Equal("0", g.Prefs()["Theme"]);
			g.Do("tap Theme2", "wait 1");
			g.Quit();
			var p = g.Prefs();
			Assert.Equal("0", p["Money"]);
			Assert.Equal("1", p["Theme"]);
			Assert.Equal("1", p["BoughtTheme2"]);
			// From 5 each: one more from the full pack, and one more again for Show All.
			Assert.Equal(new[] { "6", "7", "6", "6" }, new[] { "Bonus Reveal First", "Bonus Show All", "Bonus Ninja", "Bonus Density" }.Select(b => p[b]));
		}
	}
}

/// <summary>
/// Tests in one xUnit collection run one after another, which these need because they share
/// Time.time and Pref.I.
/// </summary>
[Collection("rules")]
public class BonusRules {
	[Fact]
	public void CanUseOnceALevelThenEveryThreeSeconds() {
		Rules.Init();
		new GameObject("Clock").AddComponent<Clock>();
		var b = new GameObject("Bonus").AddComponent<Bonus>();
		// A quantity of 2: used at 100 and closed at once, used again 3.5 s later, and at 110 none
		// is left. With 1 left but permanent, it stays shut until the level changes.
		b.Quantity = Memory.Get("rule bonus", 2);
		Time.time = 100;
		Assert.True(b.Use());
		Assert.False(b.CanUse());
		Time.time = 103.5f;
		Assert.True(b.Use());
		Time.time = 110;
		Assert.False(b.CanUse());
		b.Quantity.Value = 1;
		b.permanent = true;
		Assert.False(b.CanUse());
		Pref.I.Level.Value++;
		Assert.True(b.CanUse());
	}

	[Fact]
	public void ANewLevelKeepsNoDensityOfTheLastOne() {
		Rules.Init();
		Rules.Clear();
		var ig = Rules.Board(new[] { "CAT" }, "CAT", "XXX");
		var cat = new GameObject("CAT").AddComponent<Word>();
		cat.txt = "CAT";
		new GameObject("Word List").AddComponent<WordList>().words.Add(cat);
		ig.ComputeDensity();
		// With CAT the only word, no cell is used by more than one word, so the maximum is 1;
		// Clean brings it back to 0.
		Assert.Equal(1, ig.max_density);
		ig.Clean();
		Assert.Equal(0, ig.max_density);
	}

	[Fact]
	public void BuyingTakesThePriceOrSaysNotEnoughCoins() {
		Rules.Init();
		var hud = new GameObject("HUD").AddComponent<HUD>();
		hud.bonuses = Enumerable.Range(0, 4).Select(i => new GameObject("B").AddComponent<Bonus>()).ToArray();
		for (int i = 0; i < 4; i++) hud.bonuses[i].Quantity = Memory.Get("rule buy " + i, 0);
		new GameObject("Sounds").AddComponent<Sounds>();
		var shop = new GameObject("Shop").AddComponent<Shop>();
		var not_enough = new GameObject("NotEnoughCoins");
		// not_enough_coins is private, so the test sets it by reflection.
		typeof(Shop).GetField("not_enough_coins", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(shop, not_enough);
		not_enough.SetActive(false);
		// 23 pays 5 for the second bonus and 18 for all four, ending at 0 with counts 1, 2, 1, 1.
		// At 0 the next buy shows the message, and 17 is short of 18, so nothing changes.
		Pref.I.Money.Value = 23;
		Rules.Call(shop, "Buy", 5, hud.bonuses[1]);
		Rules.Call(shop, "BuyAll", 18);
		Assert.Equal(0, Pref.I.Money.Value);
		Assert.Equal(new[] { 1, 2, 1, 1 }, hud.bonuses.Select(b => b.Quantity.Value));
		Assert.False(not_enough.activeSelf);
		Rules.Call(shop, "Buy", 5, hud.bonuses[0]);
		Assert.True(not_enough.activeSelf);
		Pref.I.Money.Value = 17;
		Rules.Call(shop, "BuyAll", 18);
		Assert.Equal(17, Pref.I.Money.Value);
		Assert.Equal(new[] { 1, 2, 1, 1 }, hud.bonuses.Select(b => b.Quantity.Value));
	}

	[Fact]
	public void LoadThemeTakesTheHdAtlasThenTheThemesThenTheShared() {
		Rules.Init();
		var go = new GameObject("Themes");
		new GameObject("SwapTheme").transform.parent = go.transform;
		new GameObject("ForceWin").transform.parent = go.transform;
		var th = go.AddComponent<Themes>();
		UIAtlas Atlas(params string[] names) {
			var a = new GameObject("Atlas").AddComponent<UIAtlas>();
			a.spriteNames.AddRange(names);
			return a;
		}
		th.shared = Atlas();
		th.themes = new[] { Atlas("b", "c"), Atlas("b", "c") };
		th.themes_hd = new[] { Atlas("a"), Atlas("a") };
		th.texture1 = new[] { new Texture() };
		th.texture2 = new[] { new Texture() };
		th.Start();
		var sprites = new[] { "a", "b", "z" }.Select(n => { var s = new GameObject(n).AddComponent<UISprite>(); s.spriteName = n; return s; }).ToArray();
		var bg = new GameObject("Background").AddComponent<UITexture>();
		bg.mainTexture = th.texture1[0];
		th.index = 1;
		// a is found in the HD atlas, b only in the theme atlas, and z in neither, so z falls to
		// the shared one. The background moves from texture1 to texture2.
		th.LoadTheme(1);
		Assert.Equal(new[] { th.themes_hd[1], th.themes[1], th.shared }, sprites.Select(s => s.atlas));
		Assert.Equal(th.texture2[0], bg.mainTexture);
		Assert.Equal(1, th.loaded_index);
		th.LoadTheme(2);
		th.LoadTheme(0);
		Assert.Equal(0, th.loaded_index);
	}
}
