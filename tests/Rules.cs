using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// In-process rule tests share the game's static state: they run one after another, in a folder of their own.
[Xunit.CollectionDefinition("rules", DisableParallelization = true)]
public class Rules {
	/// <summary>
	/// Runs once, before the first rule test; Init is empty and only triggers it.
	/// </summary>
	static Rules() {
		var dir = Path.Combine(Path.GetTempPath(), "wmm-rules");
		// A fresh folder, so prefs files from an earlier run aren't read.
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
		Directory.CreateDirectory(dir);
		Directory.SetCurrentDirectory(dir);
		// Made once: texts and language are static across tests.
		if (TextManager.I == null) new GameObject("TextManager").AddComponent<TextManager>();
	}

	public static void Init() { }

	// The game's scene, built anew: the objects of earlier tests are gone first.
	public static void NewScene() {
		Clear();
		global::Scene.Build();
		Engine.Run(1);
	}

	public static void Clear() {
		// FindObjectsOfTypeAll also finds inactive objects. Destroy takes effect at the end of a
		// frame, so a frame follows.
		foreach (Transform t in Resources.FindObjectsOfTypeAll(typeof(Transform))) UnityEngine.Object.Destroy(t.gameObject);
		Engine.Frame(0);
	}

	// A board whose row y is rows[y].
	public static InGame Board(string[] words, params string[] rows) {
		var ig = new GameObject("InGame").AddComponent<InGame>();
		ig.h = rows.Length;
		ig.w = rows[0].Length;
		// Cells are indexed [y, x], matching rows[y][x].
		ig.cells = new Cell[ig.h, ig.w];
		ig.words = words;
		for (int y = 0; y < ig.h; y++) for (int x = 0; x < ig.w; x++) {
			var c = new GameObject("Cell").AddComponent<Cell>();
			c.x = x;
			c.y = y;
			c.txt = "" + rows[y][x];
			ig.cells[y, x] = c;
		}
		return ig;
	}

	public static object Call(object o, string method, params object[] args) {
		// Finds non-public methods too. An unknown name leaves GetMethod null, and the call
		// throws.
		return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
	}
}
