// The start program: does Unity's part. It builds the scene, runs frames on game time, turns typed commands into
// touches and keys, and prints the screen as text after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	/// <summary>
	/// Builds the scene, lets a second of game time pass and prints the first screen, then takes
	/// each input line as one command. A known command runs its frames and is followed by a printed
	/// screen unless the game has begun quitting. An empty line prints nothing, and so does a line
	/// that fails to parse, which jumps to the usage text.
	/// </summary>
	public static void Main() {
		Scene.Build();
		Engine.Run(1);
		Print();
		string line;
		while (!Engine.quitting && (line = Console.ReadLine()) != null) {
			// At most two parts, the command word and the rest of the line, so names with spaces
			// such as "Buy Bonus 2" reach tap whole.
			var w = line.Trim().Split(' ', 2);
			var arg = w.Length > 1 ? w[1] : "";
			switch (w[0]) {
			case "tap":
				Tap(arg);
				Engine.Run(1);
				break;
			case "drag":
				var c = arg.Split(' ');
				if (c.Length != 4 || !c.All(k => int.TryParse(k, out _))) goto default;
				Drag(int.Parse(c[0]), int.Parse(c[1]), int.Parse(c[2]), int.Parse(c[3]));
				break;
			case "key":
				Engine.PressKey(arg);
				Engine.Run(1);
				break;
			case "wait":
				float seconds;
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) goto default;
				Engine.Run(seconds);
				break;
			// What the Unity editor does: a developer adds AutoPlay to the Grid of the game on screen.
			case "autoplay":
				if (Shows(InGame.I.gameObject)) Grid.I.gameObject.AddComponent<AutoPlay>();
				else Console.WriteLine("no game on screen");
				Engine.Run(1);
				break;
			case "translation":
				Translation();
				break;
			// The app goes to the background and comes back.
			case "background":
				Engine.ApplicationPause(true);
				Engine.ApplicationPause(false);
				Engine.Run(1);
				break;
			case "quit":
				return;
			case "":
				continue;
			default:
				Console.WriteLine("commands: tap NAME, drag X0 Y0 X1 Y1, key K, wait S, autoplay, translation, background, quit");
				continue;
			}
			if (!Engine.quitting) Print();
		}
	}

	// Runs the scene's translation check, a language a frame, and prints its figures.
	static void Translation() {
		var t = GameObject.Find("Test_Traduction").GetComponent<Test_Traduction>();
		t.RunTest();
		Engine.Run(1);
		for (int i = 0; i < t.langs.Length; i++) {
			Console.WriteLine(t.langs[i] + ": " + t.tests[i] + "% (" + t.errors[i] + " errors of " + t.totals[i] + ")");
		}
	}

	static IEnumerable<T> All<T>() where T : Component {
		// Keeps only components whose object is active in the hierarchy, which leaves out the
		// inactive Prefabs and Assets trees the scene builds.
		return ((T[])Resources.FindObjectsOfTypeAll(typeof(T))).Where(c => c.gameObject.activeInHierarchy);
	}

	static GameObject Root(Transform t) {
		while (t.parent != null) t = t.parent;
		return t.gameObject;
	}

	static bool OnScreen(Transform t) {
		var p = t.position;
		return Math.Abs(p.x) <= UI.width / 2 && p.y >= 0 && p.y <= UI.height;
	}

	// Touches go to the objects on a layer that an active UICamera takes, as NGUI routes them.
	static bool TakesTouch(GameObject g) {
		// An object on layer 10 needs bit 1 << 10, which is 1024, set in the mask of at least one
		// active UICamera.
		return All<UICamera>().Any(u => (u.eventReceiverMask & (1 << g.layer)) != 0);
	}

	static void Tap(string name) {
		// Names repeat across screens (Close, Yes, No), so the first one that takes touches and is
		// on screen wins. The three messages then play a press, a release and a click in that
		// order.
		var t = All<RunClick>().FirstOrDefault(k => k.name == name && TakesTouch(k.gameObject) && OnScreen(k.transform));
		if (t == null) {
			Console.WriteLine("nothing to tap: " + name);
			return;
		}
		t.gameObject.SendMessage("OnPress", true);
		t.gameObject.SendMessage("OnPress", false);
		t.gameObject.SendMessage("OnClick");
	}

	// The screen point of a cell: the inverse of Grid.SetTarget.
	static Vector2 CellPoint(int x, int y) {
		var g = Grid.I.transform;
		// The cell index times InGame.size, scaled by the grid's scale and offset by its position,
		// gives a UI point. Dividing by UI.ratio and adding half the screen width to x moves the
		// origin from the centre to the left edge.
		var p = g.localPosition + Vector3.Scale(g.localScale, new Vector3(x, y, 0) * InGame.size);
		return new Vector2(p.x / UI.ratio + UnityEngine.Screen.width / 2f, p.y / UI.ratio);
	}

	static void Drag(int x0, int y0, int x1, int y1) {
		var grid = Grid.I.gameObject;
		if (!TakesTouch(grid)) {
			Console.WriteLine("the grid takes no touch");
			Engine.Run(1);
			return;
		}
		// The start point is set before the press and the end point before the drag, and OnDrag
		// gets the whole move as one delta.
		UICamera.lastTouchPosition = CellPoint(x0, y0);
		grid.SendMessage("OnPress", true);
		Engine.Run(0.2f);
		var to = CellPoint(x1, y1);
		var delta = to - UICamera.lastTouchPosition;
		UICamera.lastTouchPosition = to;
		grid.SendMessage("OnDrag", delta);
		Engine.Run(0.2f);
		Console.WriteLine("(finger down)");
		Print();
		grid.SendMessage("OnPress", false);
		Engine.Run(1);
	}

	static string Cell(Vector3 p) {
		// Rounds to the nearest cell: a point 2.4 cell sizes right and 0.6 up gives "2,1".
		return (int)Mathf.Round(p.x / InGame.size) + "," + (int)Mathf.Round(p.y / InGame.size);
	}

	static bool Shows(GameObject screen) {
		return screen != null && screen.transform.Find("Camera").gameObject.activeSelf;
	}

	static string LabelText(UILabel l) {
		var word = l.transform.parent == null ? null : l.transform.parent.GetComponent<Word>();
		// A word whose blindfold centre is at least half opaque prints as "(taped)" instead of its
		// text.
		if (word != null && word.blindfold && word.blindfold.center && word.blindfold.center.alpha >= 0.5f) return "(taped)";
		var s = l.text;
		// Masked runs are bracketed only when the mask matches the text's length. "CATS" with its
		// middle two masked gives C[AT]S, and a run that reaches the last letter is closed after
		// the loop.
		if (l.color_mask != null && l.color_mask.Length == s.Length) {
			s = "";
			for (int i = 0; i < l.text.Length; i++) {
				bool m = l.color_mask[i], before = i > 0 && l.color_mask[i - 1];
				s += (m && !before ? "[" : !m && before ? "]" : "") + l.text[i];
			}
			if (l.color_mask[l.text.Length - 1]) s += "]";
		}
		return s + (l.alpha <= 0.5f ? " (dim)" : "");
	}

	public static void Print() {
		var a = Automata.I;
		// The header names the current screen, or a dash when its camera is off, plus any popup.
		// The tests read Lines[1], the buttons line that follows it.
		Console.WriteLine("=== " + (Shows(a.current) ? a.current.name : "-") + (a.popup != null ? " + " + a.popup.name : "") + " ===");
		var shown = a.scenes.Where(Shows).ToList();
		var buttons = All<RunClick>().Select(r => r.gameObject).Distinct()
			.Where(b => TakesTouch(b) && OnScreen(b.transform));
		Console.WriteLine("buttons: " + string.Join(", ", buttons.Select(Button)));
		// Keeps labels on shown screens that are on screen, not blank, not below
		// Inactive.MIN_ALPHA and not in the grid, which PrintGrid draws itself. They are ordered
		// from the top row down, then left to right.
		var labels = All<UILabel>().Where(l => l.enabled && l.alpha >= Inactive.MIN_ALPHA && shown.Contains(Root(l.transform)) && OnScreen(l.transform)
			&& l.text != "" && l.gameObject.FindParent<Grid>() == null)
			.OrderBy(l => -Mathf.Round(l.transform.position.y)).ThenBy(l => l.transform.position.x);
		foreach (var l in labels) Console.WriteLine(LabelText(l));
		foreach (var s in All<Stars>().Where(s => shown.Contains(Root(s.transform)))) {
			// A lit star has alpha 1 and a dim one 0.25, so the 0.5 cut counts only the lit ones.
			Console.WriteLine("stars: " + s.stars.Count(k => k.GetComponent<UISprite>().alpha > 0.5f) + " of " + s.stars.Length);
		}
		if (Shows(InGame.I.gameObject) && InGame.I.h > 0) PrintGrid();
		Console.WriteLine("font: " + LoadingFontsScript.I.listFontRef[0].replacement.name);
	}

	static string Button(GameObject b) {
		var s = b.name;
		var icon = b.transform.Find("Icon");
		if (icon != null) s += ": " + icon.GetComponent<UISprite>().spriteName;
		var inactive = b.GetComponent<Inactive>();
		// "(locked)" can appear twice: once from an Inactive in its off state and once from any
		// active child whose name starts with Lock.
		if (inactive != null && inactive.enabled && !inactive.state) s += " (locked)";
		var press = b.GetComponent<PressMe>();
		if (press != null && !press.is_active) s += " (grey)";
		foreach (Transform t in b.transform) {
			if (t.name.StartsWith("Lock") && t.gameObject.activeSelf) s += " (locked)";
		}
		return s;
	}

	static void PrintGrid() {
		var ig = InGame.I;
		Console.WriteLine("grid " + string.Concat(Enumerable.Range(0, ig.w).Select(x => " " + x + " ")));
		for (int y = ig.h - 1; y >= 0; y--) {
			var row = "";
			for (int x = 0; x < ig.w; x++) {
				var c = ig.cells[y, x];
				var l = c.lbl;
				// A letter whose label has red under 0.5 prints in lower case. The mark after it
				// is + when the cell is highlighted, . when it is dim and a space otherwise, and
				// the tests read this mark.
				var letter = l.color.r < 0.5f ? c.txt.ToLower() : c.txt;
				row += " " + letter + (c.highlighted ? "+" : l.alpha <= 0.5f ? "." : " ") + " ";
			}
			Console.WriteLine(" " + y + "  " + row);
		}
		foreach (Transform t in Grid.I.transform) {
			var sprite = t.GetComponent<UISprite>();
			// A Line is printed only when it is visible and longer than 80 units. Its ends are
			// taken 40 units in from each end along its rotated x axis, far end first.
			if (t.name == "Line" && sprite != null && sprite.alpha > 0.1f && t.localScale.x > 80) {
				var u = t.localRotation * new Vector3(1, 0, 0);
				Console.WriteLine("line " + Cell(t.localPosition + u * (t.localScale.x - 40)) + " - " + Cell(t.localPosition + u * 40));
			}
			var ninja = t.GetComponent<Ninja>();
			if (ninja != null && t.gameObject.FindFirst<UISprite>().alpha > 0.1f) {
				var u = t.localRotation * new Vector3(1, 0, 0);
				Console.WriteLine("slash " + Cell(t.localPosition) + " - " + Cell(t.localPosition + u * (t.localScale.x * t.gameObject.FindFirst<UISprite>().transform.localScale.x - 100)));
			}
		}
		var hand = Tutorial.I == null ? null : Tutorial.I.transform.Find("Hand");
		if (hand != null && hand.GetComponent<UISprite>().alpha > 0.1f) {
			var g = Grid.I.transform;
			var p = hand.position - new Vector3(20 * UI.rW, -20 * UI.rH, 0) - g.localPosition;
			Console.WriteLine("hand at " + Cell(new Vector3(p.x / g.localScale.x, p.y / g.localScale.y, 0)));
		}
		foreach (var arrow in All<PointingArrow>()) {
			if (arrow.transform.Find("Arrow").GetComponent<UISprite>().alpha > 0.1f) Console.WriteLine("arrow at " + arrow.target.name);
		}
	}
}
