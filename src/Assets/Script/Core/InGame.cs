/*
 * Runs one word-search round. DoMakeLevel waits for the grid, clears the previous round, loads a
 * random level through Loader, creates one cell object per board letter and scales the grid to fit
 * the asset frame. PartialWord, ReversePartialWord, CurrentWord and ActiveCells read the shared
 * start/end/over cells to turn a straight drag into a candidate word, and Found records matches.
 * Update refreshes the per-cell density every 30 frames and starts the win popup once all words
 * are found. The clock is paused or resumed as popups open and close and as the screen is entered
 * or left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGame : MonoBehaviour {
	/// <summary>
	/// Set in the constructor, so it holds the most recently constructed instance.
	/// </summary>
	public static InGame I;
	/// <summary>
	/// Distance in local units between neighbouring cell centres; DoMakeLevel resets it to 100.
	/// </summary>
	public static float size = 100;
	private Transform asset;
	public List<string> words_found = new List<string>();
	public bool cheat_won = false;
	public bool has_won = false;

	public InGame() {
		I = this;
	}

	public WordList wordlist;
	public Grid grid;
	public GameObject prefab_cell;
	public GameObject prefab_word;

	public Cell[,] cells;
	public Line line;
	public Cell start;
	public Cell end;
	public Cell over;

	public int max_density;
	/// <summary>
	/// Indexed [y, x]. Each cell holds how many unfound words have their first located occurrence
	/// passing through it.
	/// </summary>
	public int[,] density;

	/// <summary>
	/// Board width and height. Clean sets both to -1, so ComputeDensity returns early until a level
	/// is built.
	/// </summary>
	public int w,h;

	void Start() {
		asset = SuckLess.RecChild(gameObject, "TODO Grid").transform;
		grid = Grid.I;
	}

	void OnShowPopup() {
		Clock.I.timer.Pause();
	}

	void OnClosePopup() {
		Clock.I.timer.Continue();
	}

	void OnEnter() {
		Clock.I.timer.Continue();
	}

	void OnLeave() {
		Clock.I.timer.Pause();
	}

	public void OnBack() {
		Clock.I.timer.Pause();
		Automata.I.ShowPopup(Pause.I);
	}

	void OnApplicationPause(bool pause) {
		// The pause popup is shown only when the game screen is current and no other popup is
		// open.
		if(Automata.I.current != gameObject || Automata.I.popup != null)
			return;
		if(pause)
			OnBack();
	}

	public string[,] level;
	public string[] words;

	public void ShowHover() {
		List<Cell> actives = ActiveCells();
		foreach(Cell c in cells) {
			c.hover = actives.Contains(c);
		}
	}

	int frame_counter;
	void Update() {
		// has_won latches, so the win coroutine starts at most once per round; Clean resets it.
		if(has_won) return;

		if(Input.GetKeyUp("w"))
			cheat_won = true;

		frame_counter++;
		if(frame_counter%30==0)
			ComputeDensity();

		// The length check matters after Clean: both lists are empty then, and 0 == 0 would
		// otherwise count as a win.
		bool win = words.Length > 0 && words_found.Count == words.Length;
		if(cheat_won || win) {
			has_won = true;
			// When the grid carries AutoPlay, the win is recorded but no popup is shown.
			if (grid.GetComponent<AutoPlay>() != null)
				return;

			StartCoroutine(OnWin());
		}
	}

	public void ComputeDensity() {
		if (h<=0) return;
		if (w<=0) return;
		density = new int[h, w];
		// Example: if two unfound words are both located through cell x=2, y=3, then density[3,2]
		// ends at 2.
		foreach(Word word in WordList.I.NotFound()) {
			Cell[] ok = I.FindWord(word.txt);
			if (ok == null)
				continue;
			foreach(Cell cell in ok) {
				density[cell.y, cell.x]++;
			}
		}

		max_density = 0;
		foreach(int t in density)
			 max_density = SuckLess.Max(t, max_density);
	}

	/// <summary>
	/// Scans cells in row-major order for the first letter, then tries the eight directions in dy,
	/// dx order. It walks while letters keep matching and returns the first complete run, or null
	/// if none is found. ret is reused between attempts.
	/// </summary>
	public Cell[] FindWord(string word) {
		int L = word.Length;
		Cell[] ret = new Cell[L];
		for(int y = 0; y < h; y++)
			for(int x = 0; x < w; x++) {
				if (string.Empty + word[0] != cells[y, x].txt)
					continue;
				for(int dy = -1; dy <= 1; dy++) for(int dx = -1; dx <= 1; dx++) if (!(dx == 0 && dy == 0)) {
					int l = 0, _x = x, _y = y;
					// Each cell is stored before the next step is bounds-checked, so a word ending
					// on the edge still completes. Example: "CAT" starting at x=w-3 going right
					// stores three cells, l reaches 3, then _x=w breaks and l>=L returns.
					do {
						ret[l] = cells[_y, _x];
						l++;
						_x += dx;
						_y += dy;
						if (_x < 0 || _x >= w)
							break;
						if (_y < 0 || _y >= h)
							break;
					} while(l < L && string.Empty + word[l] == cells[_y, _x].txt);
					if (l >= L)
						return ret;
				}
			} 

		return null;
	}


	/// <summary>
	/// Leaves an empty board with w and h at -1, and clears the word list, grid and HUD when they
	/// exist.
	/// </summary>
	public void Clean() {
		has_won = cheat_won = false;
		level = new string[0, 0];
		words = new string[0];
		cells = new Cell[0, 0];
		w = -1;
		h = -1;
		max_density = 0;
		if (words_found != null)
			words_found.Clear();
		if (wordlist != null)
			wordlist.Clean();
		if (grid != null)
			grid.Clean();
		if (HUD.I != null) {
			HUD.I.Clean();
		}
	}

	public void MakeLevel() {
		StartCoroutine(DoMakeLevel());
	}

	public void MakeAnim(bool debug, Tween anim, GameObject g) {
	}

	public IEnumerator DoMakeLevel() {

		// The grid must exist and share this object's layer before building. The steps then run in
		// order: clean, load, pick a level.
		while(grid == null || grid.gameObject.layer != gameObject.layer) {
			yield return 0;
		}
		Clean();
		yield return 0;
		yield return StartCoroutine(Loader.Load());

		while(Loader.levels == null)
			yield return null;
		Loader.Level lvl = Loader.RandomLevel();
		level = lvl.board;
		words = lvl.words;
		w = lvl.w;
		h = lvl.h;
		cells = new Cell[h, w];
		size = 100;
		float height = (h-1) * size, width = (w-1) * size;
		// Centres the columns on x=0 and raises the grid half a cell. Example: w=5 gives width=400
		// and align.x=-200.
		Vector3 align = new Vector3(-width/2, size/2, 0);
		for(int y = 0; y < h; y++)
		for(int x = 0; x < w; x++) {
			string letter = level[y, x];
			GameObject g = Instantiate(prefab_cell);
			Tween anim = g.Add<Tween>();
			MakeAnim(false, anim, g);
			anim.Init();
			g.WithParent(grid.gameObject);
			g.name = string.Format("Cell {0:00},{1:00} '{2}'", x, y, letter);
			Cell c = g.Get<Cell>();
			c.Init(this, x, y, letter);
			// Row y is placed at local height y*size.
			g.transform.localPosition = size * new Vector3(x, y, 0);
			string txt = (string.Empty + level[y, x]).ToUpper();
			g.Get<UILabel>("Letter").text = txt;
			cells[y, x] = c;
		}

		height = h * size;
		width = w * size;
		
		Vector3 asset_scale = asset.localScale;
		// Chooses a scale so the full board (h*size by w*size) fits the asset's localScale less a
		// margin of 10 in height and 20 in width. Example: an asset 620 wide with w=6 gives
		// (620-20)/600 = 1.
		float scale_h = (asset_scale.y - 10) / height;
		float scale_w = (asset_scale.x - 20) / width;
		
		float ch = (h - 1) * size, cw = (w - 1) * size;

		Vector3 scale = new Vector3(scale_w, scale_h, 1);
		grid.transform.localPosition = scale.ScaleBy(align);
		grid.transform.localScale = scale;
		BoxCollider coll = grid.gameObject.Get<BoxCollider>();
		Vector3 box_size = new Vector3(cw, ch, 1);
		// Subtracting a negative size adds one cell to each side span. Example: w=5 gives cw=400,
		// so the box is 500 wide and centred at 200, reaching half a cell past the outer cell
		// centres.
		coll.size = box_size - new Vector3(-size,-size,0);
		coll.center = 0.5f * box_size;
		wordlist = gameObject.Find<WordList>("Word List");
		wordlist.SetWords(words);
		grid.in_place = true;
	}

	public static int Sign(int x) {
		if (x > 0)
			return 1;
		if (x < 0)
			return -1;
		return 0;
	}

	/// <summary>
	/// Returns the only unfound word that contains w as a substring. It returns null when there is
	/// none or more than one. Example: with words CAT and CATS, FindSimilar("CAT") returns null.
	/// </summary>
	public string FindSimilar(string w) {
		if (w == null)
			return null;
		int nb = 0;
		string sim = null;
		foreach(string w2 in words) {
			if (w2.Contains(w) && !words_found.Contains(w2)) {
				sim = w2;
				nb++;
			}
		}
		if (nb != 1)
			return null;
		return sim;
	}

	/// <summary>
	/// Snaps the drag to one of eight directions: a drag that is neither straight nor diagonal has
	/// its shorter axis stretched to the longer one. Example: start (0,0), end (3,1) gives dy=3,
	/// L=4, and reads (0,0),(1,1),(2,2),(3,3). Returns null if any step leaves the board.
	/// </summary>
	public string PartialWord() {
		if (start == null || end == null)
			return null;
		int dx = -start.x + end.x;
		int dy = -start.y + end.y;
		if (dx == 0 && dy == 0)
			return null;
		float sx = Mathf.Abs(dx);
		float sy = Mathf.Abs(dy);
		if (sx != 0 && sy != 0 && sx != sy) {
			if (sx > sy)
				dy = (int)(Mathf.Sign(dy) * sx);
			else
				dx = (int)(Mathf.Sign(dx) * sy);
		}
		int L = 1 + Mathf.Max(Mathf.Abs(dx), Mathf.Abs(dy));
		dx = Sign(dx);
		dy = Sign(dy);
		string ret = string.Empty;
		for(int l = 0; l < L; l++) {
			int y = start.y + l * dy;
			int x = start.x + l * dx;
			if (x < 0 || x >= w)
				return null;
			if (y < 0 || y >= h)
				return null;
			ret = ret + cells[y, x].txt;
		}
		return ret;
	}

	/// <summary>
	/// Uses the same snapping but walks back from the original end cell. It equals PartialWord
	/// reversed only when end already lies on a straight or diagonal line from start.
	/// </summary>
	public string ReversePartialWord() {
		if (start == null || end == null)
			return null;
		int dx = -start.x + end.x;
		int dy = -start.y + end.y;
		if (dx == 0 && dy == 0)
			return null;
		float sx = Mathf.Abs(dx);
		float sy = Mathf.Abs(dy);
		if (sx != 0 && sy != 0 && sx != sy) {
			if (sx > sy)
				dy = (int)(Mathf.Sign(dy) * sx);
			else
				dx = (int)(Mathf.Sign(dx) * sy);
		}
		int L = 1 + Mathf.Max(Mathf.Abs(dx), Mathf.Abs(dy));
		dx = Sign(dx);
		dy = Sign(dy);
		string ret = string.Empty;
		for(int l = 0; l < L; l++) {
			int y = end.y - l * dy;
			int x = end.x - l * dx;
			if (x < 0 || x >= w)
				return null;
			if (y < 0 || y >= h)
				return null;
			ret = ret + cells[y, x].txt;
		}
		return ret;
	}

	/// <summary>
	/// A forward reading that was already found yields null. Otherwise the first listed word equal
	/// to the forward reading, or to the unfound backward reading, is returned.
	/// </summary>
	public string CurrentWord() {
		string p = PartialWord();
		if (SuckLess.IsEmpty(p))
			return null;
		string rp = ReversePartialWord();

		if (words_found.Contains(p))
			return null;
		foreach(string w in words) {
			if (w == p)
				return p;
			if (w == rp && !words_found.Contains(rp))
				return rp;
		}
		return null;
	}

	public bool IsValid() {
		return CurrentWord() != null;
	}

	/// <summary>
	/// Does not snap: for an off-angle drag it returns only start, end and over. Start is added
	/// twice when the loop runs.
	/// </summary>
	public List<Cell> ActiveCells() {
		List<Cell> ret = new List<Cell>();
		if (start != null) ret.Add(start);
		if (end != null) ret.Add(end);
		if (over != null) ret.Add(over);
		if (start == null || end == null)
			return ret;
		int dx = -start.x + end.x;
		int dy = -start.y + end.y;
		if (dx != 0 && dy != 0 && Mathf.Abs(dx) != Mathf.Abs(dy))
			return ret;
		int L = 1 + Mathf.Max(Mathf.Abs(dx), Mathf.Abs(dy));
		dx = Sign(dx);
		dy = Sign(dy);
		for (int l = 0; l < L; l++) {
			int y = start.y + l * dy;
			int x = start.x + l * dx;
			if (x < 0 || x >= w)
				return ret;
			if (y < 0 || y >= h)
				return ret;
			ret.Add(cells[y, x]);
		}
		return ret;
	}

	public bool Inside(int x, int y) {
		return x >= 0 && x < w && y >= 0 && y < h;
	}

	public IEnumerator OnWin() {
		yield return new WaitForSeconds(1);
		Automata.I.ShowPopup(EndGame.I);
	}

	/// <summary>
	/// Repeated words are ignored, so the Pref counters grow once per word, by one word and by its
	/// letter count.
	/// </summary>
	public void Found(string w) {
		if (words_found.Contains(w))
			return;
		words_found.Add(w);
		Pref.I.AccWords.Value++;
		Pref.I.AccLetters.Value += w.Length;
	}

}
