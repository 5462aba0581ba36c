/*
 * Drives the built game from outside for end-to-end tests. Game runs start.dll under dotnet in a
 * fresh temp folder, which can be seeded with a PlayerPrefs.txt, and types commands into the
 * game's input. After each command, Read takes the printed output up to the closing "font: " line
 * into Said and Output. It then parses the last "=== " block into a Screen, which gives the title,
 * the lines and the letter grid, and builds drag commands from them. Quit followed by Start
 * relaunches the game in the same folder, so saved files carry over.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

// Runs the start program as a user does: its own process in its own empty folder, typed commands, the printed screens.
public class Game : IDisposable {
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "wmm-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Everything printed since the first Start, across restarts; Said holds only the last
	/// command's output.
	/// </summary>
	public readonly StringBuilder Output = new StringBuilder();
	public string Said;
	public Screen Screen;
	Process process;

	public Game(params string[] prefs) {
		Directory.CreateDirectory(Dir);
		// One key=value line per pref, the same form Prefs reads back.
		if (prefs.Length > 0) File.WriteAllLines(Path.Combine(Dir, "PlayerPrefs.txt"), prefs);
		Start();
	}

	public void Start() {
		var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "start.dll") + "\"") {
			WorkingDirectory = Dir, RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
		};
		start.Environment["LANG"] = "en_US.UTF-8";
		// LC_ALL would override LANG, so it is removed and the game's locale does not follow the
		// test machine's.
		start.Environment.Remove("LC_ALL");
		process = Process.Start(start);
		// Reads the startup screen now, so the first Do reads only its own command's output.
		Read();
	}

	// Reads what a command printed, up to the end of its screen; Said holds all of it.
	Screen Read() {
		var said = new StringBuilder();
		// After a "(finger down)" line, one "font: " line is passed over, and the read stops at
		// the next one.
		bool finger = false;
		string line;
		while ((line = process.StandardOutput.ReadLine()) != null) {
			said.AppendLine(line);
			Output.AppendLine(line);
			if (line == "(finger down)") finger = true;
			else if (line.StartsWith("font: ") && !finger) break;
			else if (line.StartsWith("font: ")) finger = false;
		}
		Said = said.ToString();
		Assert.DoesNotContain("Exception", Said);
		// A command that redraws prints several blocks; the last one is the screen now showing.
		var screens = Regex.Split(Said, "(?m)^(?==== )").Where(s => s.StartsWith("=== ")).ToList();
		// At the end of the output (the game quit), the previous Screen is kept.
		if (line != null) Screen = new Screen(screens.Last());
		return Screen;
	}

	public Screen Do(params string[] commands) {
		foreach (var c in commands) {
			process.StandardInput.WriteLine(c);
			Read();
		}
		return Screen;
	}

	public bool Ended { get { return process.WaitForExit(10000); } }

	public void Quit() {
		process.StandardInput.WriteLine("quit");
		Assert.True(Ended);
	}

	public void Dispose() {
		if (!process.HasExited) process.Kill();
		process.WaitForExit();
		Directory.Delete(Dir, true);
	}

	public Screen Level() {
		return Do("tap Play", "tap Normal", "wait 1");
	}

	public Dictionary<string, string> Prefs(string file = "PlayerPrefs.txt") {
		// The key is the text before the first '=' and the value is all the rest; a repeated key
		// makes ToDictionary throw.
		return File.ReadAllLines(Path.Combine(Dir, file)).ToDictionary(l => l.Split('=')[0], l => l.Substring(l.IndexOf('=') + 1));
	}
}

public class Screen {
	public readonly string Name;
	public readonly string[] Lines;
	public readonly string[] Rows = new string[0];

	public Screen(string text) {
		Lines = text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l != "").ToArray();
		Name = Lines[0].Trim('=', ' ');
		var g = Array.FindIndex(Lines, l => l.StartsWith("grid "));
		// Grid rows start with a space, a digit and two spaces; after the reversal, Rows[0] is the
		// last row printed.
		if (g >= 0) Rows = Lines.Skip(g + 1).TakeWhile(l => Regex.IsMatch(l, @"^ \d  ")).Reverse().ToArray();
	}

	public int H { get { return Rows.Length; } }
	/// <summary>
	/// A row has a 4-character prefix, then 4 characters per cell: a 36-character row gives W = 8,
	/// and cell 2 has its letter at 13 and its mark at 14.
	/// </summary>
	public int W { get { return (Rows[0].Length - 4) / 4; } }
	public char Letter(int x, int y) { return Rows[y][5 + 4 * x]; }
	public char Mark(int x, int y) { return Rows[y][6 + 4 * x]; }
	public bool Has(string line) { return Lines.Contains(line); }

	// The words of the list: the labels that stand in the grid.
	public string[] Words {
		get { return Lines.Select(l => l.Replace(" (dim)", "")).Where(l => Regex.IsMatch(l, "^[A-Z]{3,}$") && Find(l) != null).ToArray(); }
	}

	// The first and last cell of a word, in any of the 8 directions.
	public int[] Find(string word) {
		for (int y = 0; y < H; y++) for (int x = 0; x < W; x++) for (int dy = -1; dy <= 1; dy++) for (int dx = -1; dx <= 1; dx++) {
			if (dx == 0 && dy == 0) continue;
			int k = 0;
			while (k < word.Length && x + k * dx >= 0 && x + k * dx < W && y + k * dy >= 0 && y + k * dy < H
				&& char.ToUpper(Letter(x + k * dx, y + k * dy)) == word[k]) k++;
			if (k == word.Length) return new[] { x, y, x + (k - 1) * dx, y + (k - 1) * dy };
		}
		return null;
	}

	// The words of the level on screen, read from its level file (a taped word can't be read on screen).
	public string[] LevelWords(string lang = "en") {
		var file = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", lang + ".txt"));
		var rows = Rows.Select(r => string.Join("|", Enumerable.Range(0, W).Select(x => char.ToUpper(r[5 + 4 * x])))).ToArray();
		int i = Enumerable.Range(0, file.Length).First(k => file.Skip(k).Take(H).SequenceEqual(rows)) + H + 1;
		return file.Skip(i + 1).Take(int.Parse(file[i])).ToArray();
	}

	// The cells of a word, first to last.
	public (int, int)[] Cells(string word) {
		var c = Find(word);
		int dx = Math.Sign(c[2] - c[0]), dy = Math.Sign(c[3] - c[1]);
		return Enumerable.Range(0, word.Length).Select(k => (c[0] + k * dx, c[1] + k * dy)).ToArray();
	}

	public string Drag(string word, bool backwards = false) {
		var c = Find(word);
		return "drag " + (backwards ? c[2] + " " + c[3] + " " + c[0] + " " + c[1] : string.Join(" ", c));
	}
}
