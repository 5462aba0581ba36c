/*
 * Parses level definitions from the Resources text asset named after the language preference,
 * falling back to "en" if it is missing, and caches them in levels. The format is a count line,
 * then per level a "---" line, height, width, that many '|'-separated letter rows, one skipped
 * line, a word count and the words; letters and words are upper-cased. levels stays null while
 * parsing, which yields every 10 levels, so callers poll it.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class Loader {
	public static Diff difficulty;
	public static string loaded_language;
	public static Level[] levels;

	static SmartRandom rand = new SmartRandom(100);

	public static Level RandomLevel() {
		Init();
		return levels[SmartRandom()];
	}

	public static int SmartRandom() {
		return rand.Int(levels.Length);
	}

	public static void Init() {
	}

	public static IEnumerator Load() {
		// The same language is already loaded or still loading, so this call only waits.
		if (loaded_language == Pref.I.Lang.Value) {
			while(Loader.levels == null)
				yield return 0;
			yield break;
		}
		Loader.levels = null;
		loaded_language = Pref.I.Lang.Value;
		string file = "Levels/" + loaded_language;
		TextAsset data = Resources.Load(file, typeof(TextAsset)) as TextAsset;
		if (data == null) {
			loaded_language = "en";
			file = "Levels/" + loaded_language;
			data = Resources.Load(file, typeof(TextAsset)) as TextAsset;
		}
		StringReader reader = new StringReader(data.text);
		int index = 0;

		int nb_levels = int.Parse(reader.ReadLine());
		Level[] levels = new Level[nb_levels];
		// Parsing stops at the first line other than "---" or after nb_levels entries; any slots
		// left unfilled stay null.
		while(reader.ReadLine() == "---" && index < nb_levels) {
			Level lvl = new Level();
			int h = int.Parse(reader.ReadLine());
			int w = int.Parse(reader.ReadLine());
			lvl.h = SuckLess.Min(8, h); lvl.w = w;
			lvl.board = new string[h, w];
			for(int y = 0; y < h; y++) {
				string line = reader.ReadLine();
				string [] chars = line.Split('|');
				for(int x = 0; x < w; x++)
				if (y < h) {
					lvl.board[y, x] = (string.Empty + chars[x]).ToUpper();
				}
			}
			
			reader.ReadLine();
			int nb_words = int.Parse(reader.ReadLine());
			lvl.words = new string[nb_words];
			for(int j2 = 0; j2 < nb_words; j2++) {
				lvl.words[j2] = reader.ReadLine().ToUpper();
			}

			levels[index++] = lvl;
			if(index%10==0)
				yield return 0;
		}
		reader.Close();
		Loader.levels = levels;
	}

	public class Level {
		public string[,] board;
		public string[] words;
		public int w, h;
	}

}

public enum Diff { EASY = 0, HARD = 1 }
