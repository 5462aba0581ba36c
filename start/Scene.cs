// Does the host's part that a Unity scene file does: builds the game's objects in code, with the components that
// belong on them, the prefabs and the art's sprite names (the art itself is blank).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scene {
	/// <summary>
	/// Children take the parent's layer when they are created, which is what routes touches to a
	/// screen's buttons. An object made before its parent's layer changes keeps the old layer.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0) {
		var g = new GameObject(name);
		if (parent != null) {
			g.transform.parent = parent.transform;
			g.layer = parent.layer;
		}
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	static UILabel Text(GameObject parent, string name, string text, float x = 0, float y = 0) {
		var l = Obj(name, parent, x, y).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	// A label translated by its id.
	static GameObject Label(GameObject parent, string name, string id, float x = 0, float y = 0) {
		var l = Text(parent, name, "", x, y);
		l.gameObject.AddComponent<Translate>().id = id;
		return l.gameObject;
	}

	static UISprite Sprite(GameObject parent, string name, string sprite, float x = 0, float y = 0) {
		var s = Obj(name, parent, x, y).AddComponent<UISprite>();
		s.spriteName = sprite;
		return s;
	}

	/// <summary>
	/// A null id makes a bare sprite with no label and no three-part background, as for Close and
	/// the icon buttons.
	/// </summary>
	static GameObject Button(GameObject parent, string name, string id, float x, float y) {
		var b = Sprite(parent, name, "button", x, y).gameObject;
		if (id != null) {
			Label(b, "Label", id);
			// The background in three parts that BG_Button lays out around the label.
			Sprite(b, "Left", "button_left");
			Sprite(Obj("Center Rotate", b), "Center", "button_center");
			Sprite(b, "Right", "button_right");
			b.AddComponent<BG_Button>();
		}
		return b;
	}

	static UISprite Psd(GameObject parent, string name, string sprite, bool place) {
		var s = Sprite(parent, name, sprite);
		var p = s.gameObject.AddComponent<PSD_Import>();
		p.self_destruct_on_load = false;
		p.doPlace = place;
		return s;
	}

	/// <summary>
	/// Frame names count from 1: Frames("tape", 4, 40, 40) gives tape1.40.40.0.0.0.0 to
	/// tape4.40.40.0.0.0.0, and the first of these is the name the Right tape piece starts with.
	/// </summary>
	static string[] Frames(string name, int n, int w, int h) {
		var f = new string[n];
		for (int i = 0; i < n; i++) f[i] = name + (i + 1) + "." + w + "." + h + ".0.0.0.0";
		return f;
	}

	// A screen: its own layer, a camera with its UI panel, whose AlphaAppear gives the screen its Anim, and a title
	// that comes in with Scale and MoveFrom.
	static GameObject Screen<T>(string name, int layer, string title) where T : Component {
		// The layer is set before any child is made, so the camera and both panels inherit it. Two
		// children are named Panel: the camera's holds UIPanel, while the root's holds the
		// screen's content and is the one transform.Find("Panel") on the screen returns.
		var s = new GameObject(name);
		s.layer = layer;
		s.AddComponent<T>();
		var cam = Obj("Camera", s);
		cam.AddComponent<Camera>();
		cam.AddComponent<UICamera>();
		cam.AddComponent<CameraRatio>();
		var ui = Obj("Panel", cam);
		ui.AddComponent<UIPanel>();
		ui.AddComponent<AlphaAppear>();
		var panel = Obj("Panel", s);
		if (title != null) {
			// Titles sit at y 880, the same height as the Close buttons.
			var t = Label(panel, "Title", title, 0, 880);
			t.AddComponent<Scale>();
			var move = t.AddComponent<MoveFrom>();
			move.from = new Vector3(0, 1000, 0);
			move.Length = 0.5f;
		}
		return s;
	}

	static void SoundSwitch(GameObject parent, float y) {
		var b = Button(parent, "Sound", "sound", 0, y);
		Sprite(b, "Yes", "sound_on");
		Sprite(b, "No", "sound_off");
	}

	static void Choice(GameObject p, string[] names, string[] ids, float y) {
		// Buttons step 100 down from y, so Choice at 600 with two names puts them at 600 and 500.
		// ids is read at each index of names, so it must be at least as long.
		for (int i = 0; i < names.Length; i++) Button(p, names[i], ids[i], 0, y - 100 * i);
	}

	/// <summary>
	/// Everything is created between BeginScene and EndScene, and the order of creation carries the
	/// rules noted in the comments below.
	/// </summary>
	public static void Build() {
		Engine.BeginScene();
		var text = new GameObject("TextManager");
		text.AddComponent<TextManager>();

		var plugin = new GameObject("Plugin");
		plugin.AddComponent<PluginScript>();
		plugin.AddComponent<Config>();
		plugin.AddComponent<MyInApp>();
		plugin.AddComponent<MyCloud>();

		var sounds = new GameObject("Sounds").AddComponent<Sounds>();
		// Each public instance field that Sounds declares itself gets child sources named after
		// it. An AudioSource field gets one, and any other field gets an array of four, or three
		// for star, named with the field name plus 1, 2 and so on.
		foreach (var f in typeof(Sounds).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
			if (f.FieldType == typeof(AudioSource)) {
				f.SetValue(sounds, Obj(f.Name, sounds.gameObject).AddComponent<AudioSource>());
			} else {
				var a = new AudioSource[f.Name == "star" ? 3 : 4];
				for (int i = 0; i < a.Length; i++) a[i] = Obj(f.Name + (i + 1), sounds.gameObject).AddComponent<AudioSource>();
				f.SetValue(sounds, a);
			}
		}

		var prefabs = new GameObject("Prefabs");
		// Prefab objects live under an inactive root, so Program's listings, which keep only
		// objects active in the hierarchy, never show them.
		prefabs.SetActive(false);
		var density = Sprite(prefabs, "Density", "density").gameObject;
		var cell = Obj("Cell", prefabs);
		cell.AddComponent<Cell>().density_prefab = density;
		Sprite(cell, "BG", "cell");
		Text(cell, "Letter", "");
		cell.AddComponent<AlphaAppear>();
		var line = Obj("Line", prefabs);
		line.AddComponent<Line>();
		line.AddComponent<UISprite>().spriteName = "line";
		line.AddComponent<AlphaAppear>();
		var ninja = Obj("Ninja", prefabs);
		ninja.AddComponent<Ninja>();
		var slash = Psd(ninja, "Slash", "slash1.278.60.0.0.0.0", false);
		slash.gameObject.AddComponent<Sprites>().images = Frames("slash", 6, 278, 60);
		var word = Obj("Word", prefabs);
		word.AddComponent<Word>();
		Text(word, "Label", "");
		word.AddComponent<AlphaAppear>();
		var tape = Obj("Blindfold", prefabs);
		tape.AddComponent<Blindfold>();
		// Tape pieces start invisible, and the printout shows a word as taped once the Center
		// piece reaches half opacity.
		foreach (var part in new[] { "Left", "Center", "Right" }) Sprite(tape, part, "tape_" + part.ToLower()).alpha = 0;
		var right = tape.transform.Find("Right").gameObject;
		// The Right piece swaps its plain sprite name for the first tape frame and is given all
		// four frames.
		right.GetComponent<UISprite>().spriteName = "tape1.40.40.0.0.0.0";
		var rp = right.AddComponent<PSD_Import>();
		rp.self_destruct_on_load = false;
		rp.doPlace = false;
		right.AddComponent<Sprites>().images = Frames("tape", 4, 40, 40);
		Obj("Align", tape);
		var highlight = Sprite(prefabs, "Highlight", "highlight").gameObject;

		// Language's Start fills the flags that Home's Start reads: it comes first.
		var language = Screen<Language>("Language", 11, "languages");
		Button(language, "Close", null, 250, 880);
		for (int i = 0; i < Language.langs.Length; i++) {
			// Flags fill rows of three, so index 4 sits at x 0 and y 680.
			var b = Obj(Language.langs[i], language, -200 + 200 * (i % 3), 780 - 100 * (i / 3));
			Sprite(b, "Icon", "flag_" + Language.langs[i]);
		}
		SoundSwitch(language, 350);
		Choice(language, new[] { "Magma News", "Privacy Policy", "About" }, new[] { "news", "privacy_policy", "about" }, 250);

		var home = Screen<Home>("Home", 10, "appname");
		Choice(home, new[] { "Play", "More Games" }, new[] { "play", "more_games" }, 600);
		Button(home, "Facebook", "facebook", -150, 400);
		Button(home, "Share", "share", 150, 400);
		Button(home, "GameCenter", null, -200, 200);
		var sign = Button(home, "GoogleSign", null, 0, 200);
		Sprite(sign, "On", "");
		Sprite(sign, "Off", "");
		Sprite(Button(home, "Language", null, 200, 200), "Icon", "flag_en");

		var difficulty = Screen<Difficulty>("Difficulty", 15, "choose_difficulty");
		Button(difficulty, "Close", null, 250, 880);
		Button(difficulty, "Normal", "normal", 0, 600);
		// The Lock child makes Program print Hard as locked while the child is active.
		Sprite(Button(difficulty, "Hard", "hard", 0, 450), "Lock", "lock");
		Label(difficulty, "UnlockHard", "unlock_hard", 0, 350);

		var ingame = Screen<InGame>("InGame", 8, null);
		var ig = ingame.GetComponent<InGame>();
		ig.words = new string[0];
		ig.prefab_cell = cell;
		ig.prefab_word = word;
		// The HUD sits at the top-left corner, at x minus half the width and y the full height, so
		// its buttons use offsets from there; Pause, for example, is 590 right and 50 down.
		var hud = Obj("HUD", ingame, -UI.width / 2, UI.height);
		hud.AddComponent<HUD>().prefab_firstletter = highlight;
		Button(hud, "Pause", null, 590, -50);
		var shop_button = Button(hud, "Shop", null, 480, -50);
		// An Inactive on the Shop button prints it as locked while its state is off.
		shop_button.AddComponent<Inactive>();
		Text(shop_button, "Label", "0");
		var clock = Obj("Clock", hud, 0, -50);
		clock.AddComponent<Clock>();
		clock.AddComponent<CenterMe>();
		Text(clock, "Label", "00:00");
		// The tests find these buttons by these names and read kept values under the same names.
		foreach (var n in new[] { "Bonus Reveal First", "Bonus Show All", "Bonus Ninja", "Bonus Density" }) {
			var b = Obj(n, hud);
			b.AddComponent<Bonus>();
			b.AddComponent<PressMe>();
			b.AddComponent<Inactive>();
			Psd(b, "On", "x.92.92.0.0.0.125", true);
			Sprite(b, "Off", "bonus_pressed");
			Sprite(b, "Inactive", "bonus_inactive");
			Text(b, "Quantity", "5", 30, -30);
		}
		Obj("TODO Grid", ingame, 0, 300).transform.localScale = new Vector3(600, 560, 1);
		var grid = Obj("Grid", ingame);
		var g = grid.AddComponent<Grid>();
		g.prefab_line = line;
		g.prefab_ninja = ninja;
		grid.AddComponent<GridAnim>();
		grid.AddComponent<BoxCollider>();
		grid.AddComponent<Preview>();
		Obj("Target", grid);
		var list = Obj("Word List", ingame, 0, 760);
		list.AddComponent<WordList>().prefab_blindfold = tape;
		list.AddComponent<AlignZ>();
		var completion = Obj("Completion", ingame, 0, 620);
		completion.AddComponent<Completion>();
		Text(completion, "Big Word", "").alpha = 0;
		Sprite(completion, "Cache Words", "cache").alpha = 0;
		var tutorial = Obj("Tutorial", ingame);
		tutorial.AddComponent<Tutorial>();
		// Hand and arrow start at alpha 0, and PrintGrid reports the hand only once it is above
		// 0.1.
		Sprite(tutorial, "Hand", "hand").alpha = 0;
		Sprite(tutorial, "Arrow", "arrow").alpha = 0;

		var end = Screen<EndGame>("EndGame", 9, "good_job_1");
		Label(end, "Header", "total_time", 0, 700);
		Text(end, "Total Time", "00:00", 0, 640);
		Sprite(end, "Icon", "clock", -150, 640);
		var stars = Obj("Stars", end, 0, 520).AddComponent<Stars>();
		// Three stars 120 apart, at x -120, 0 and 120; Stars lights them in this child order.
		for (int i = 0; i < 3; i++) Sprite(stars.gameObject, "Star" + (i + 1), "star", -120 + 120 * i, 0).gameObject.AddComponent<Star>();
		Button(end, "Next", "next", 0, 350);

		var shop = Screen<Shop>("Shop", 12, "shop");
		Button(shop, "Close", null, 250, 880);
		Text(Button(shop, "Purse", null, -200, 800), "Label", "0");
		var bonuses = Obj("Bonuses", shop, 0, 520);
		Label(bonuses, "Title", "bonuses", 0, 80);
		var bonus_ids = new[] { "bonus_reveal_first", "bonus_show_all", "bonus_ninja", "bonus_density", "bonus_all" };
		for (int i = 0; i < 5; i++) {
			// Rows step 60 down, so Buy All Bonus, the fifth, is at y -240. It costs 18, against 5
			// for a single bonus.
			var b = Button(bonuses, i < 4 ? "Buy Bonus " + (i + 1) : "Buy All Bonus", bonus_ids[i], 0, -60 * i);
			Text(b, "Quantity", "5", -250, 0);
			Text(b, "Price", i < 4 ? "5" : "18", 250, 0);
		}
		var themes_box = Obj("Themes", shop, 0, 120);
		Label(themes_box, "Title", "themes", 0, 60);
		Button(themes_box, "Theme1", "theme_standard", -150, 0);
		var theme2 = Button(themes_box, "Theme2", "theme_sunrise", 150, 0);
		Text(theme2, "Price", "1000", 0, -40);
		// A child whose name starts with Lock marks Theme2 as locked in the printout while the
		// child is active.
		Sprite(theme2, "LockTheme2", "lock");
		var coins = Obj("Coins", shop, 0, 300);
		// Three coin packs 60 apart share the buy_coins id, and their price labels start empty.
		for (int i = 1; i <= 3; i++) Text(Button(coins, "Buy Coins " + i, "buy_coins", 0, -60 * i), "Price", "", 200, 0);
		Label(shop, "NotEnoughCoins", "not_enough_coins", 0, 450);

		var pause = Screen<Pause>("Pause", 13, "pause");
		Button(pause, "Close", null, 250, 880);
		Choice(pause, new[] { "Continue", "Home", "Other Games" }, new[] { "continue", "home", "other_games" }, 700);
		SoundSwitch(pause, 350);

		var quit = Screen<Quit>("Quit", 14, "quit");
		Button(quit, "Close", null, 250, 880);
		Label(quit, "Question", "exit", 0, 700);
		Choice(quit, new[] { "Yes", "No", "Other Games" }, new[] { "yes", "no", "other_games" }, 550);

		var google = Screen<GooglePlus>("GooglePlus", 16, "google_play");
		Button(google, "Close", null, 250, 880);
		// Connection has a null id, so it gets no translated label; a plain Label is added to it
		// afterwards.
		Choice(google, new[] { "Connection", "Achievements", "Leaderboard" }, new[] { null, "achievements", "leaderboard" }, 700);
		Text(google.transform.Find("Connection").gameObject, "Label", "");

		foreach (var ask in new[] { "AskForRate", "AskForShare" }) {
			var a = ask == "AskForRate" ? Screen<AskForRate>(ask, 17, null) : Screen<AskForShare>(ask, 18, null);
			// Find looks only at direct children, so the title goes into the root's content Panel,
			// not the camera's. These two screens have no Close button.
			Label(a.transform.Find("Panel").gameObject, "Title", ask == "AskForRate" ? "ask_rate" : "ask_share", 0, 750).AddComponent<Scale>();
			Choice(a, new[] { "Yes", "No", "DoNotAskAgain" }, new[] { "yes", "no", "do_not_ask_again" }, 550);
		}

		var about = Screen<About>("About", 19, "about");
		Button(about, "Close", null, 250, 880);
		Text(Obj("Descr", about, 0, 600), "Label", "");

		var assets = new GameObject("Assets");
		assets.SetActive(false);
		var themes = new GameObject("Themes");
		// Themes shares InGame's layer, so its SwapTheme and ForceWin buttons take touches exactly
		// when InGame's layer does.
		themes.layer = ingame.layer;
		var th = themes.AddComponent<Themes>();
		Button(themes, "SwapTheme", null, -250, 40);
		Button(themes, "ForceWin", null, 250, 40);
		var texture1 = new[] { new Texture { name = "Standard background" } };
		var texture2 = new[] { new Texture { name = "Sunrise background" } };
		// The background starts on the standard texture; loading theme 1 swaps it to the sunrise
		// one, as the theme test checks.
		Obj("Background", themes).AddComponent<UITexture>().mainTexture = texture1[0];
		UIAtlas Atlas(string name, params string[] sprites) {
			var a = Obj(name, assets).AddComponent<UIAtlas>();
			a.spriteNames.AddRange(sprites);
			return a;
		}
		th.shared = Atlas("Shared", "flag_da", "flag_de", "flag_el", "flag_en", "flag_es", "flag_fi", "flag_fr", "flag_it", "flag_nl",
			"flag_pt", "flag_sv", "flag_ru", "arrow", "hand", "slash1.278.60.0.0.0.0");
		// The HD atlases hold only button, so any other sprite name falls to the theme atlas and
		// then to the shared one, the lookup order the theme test shows.
		th.themes = new[] { Atlas("Standard", "button", "cell", "star"), Atlas("Sunrise", "button", "cell", "star") };
		th.themes_hd = new[] { Atlas("Standard HD", "button"), Atlas("Sunrise HD", "button") };
		th.texture1 = texture1;
		th.texture2 = texture2;

		new GameObject("Achiev").AddComponent<Achiev>();
		new GameObject("Ads").AddComponent<Ads>();
		var fonts = new GameObject("LoadingFontsScript").AddComponent<LoadingFontsScript>();
		UIFont Font(string name) { return Obj(name, assets).AddComponent<UIFont>(); }
		// One reference font, with a replacement list for each language code; Program prints the
		// name of the replacement in use.
		fonts.listFontRef = new List<UIFont> { Font("Font Text") };
		fonts.listFontReplacement = new List<FontReplace> {
			new FontReplace { lng = "ru", listFont = new List<UIFont> { Font("Font Text Cyrillic") } },
			new FontReplace { lng = "el", listFont = new List<UIFont> { Font("Font Text Greek") } },
			new FontReplace { lng = "default", listFont = new List<UIFont> { Font("Font Text Latin") } },
		};
		new GameObject("Screenshot").AddComponent<Screenshot>();
		new GameObject("Test_Traduction").AddComponent<Test_Traduction>();
		new GameObject("Main").AddComponent<Main>();
		// Automata's Start shows Home: the screens' animations must have given them their Anim before.
		new GameObject("Automata").AddComponent<Automata>();
		Engine.EndScene();
	}
}
