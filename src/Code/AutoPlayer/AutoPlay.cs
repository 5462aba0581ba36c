/*
 * Plays the word game by itself: it draws a line over each word in random order, reports it as
 * found, and waits between words.
 */
using UnityEngine;
using System.Collections;

public class AutoPlay : MonoBehaviour {

	public Grid grid;
	public GameObject preview;
	public bool fast;
	
	void Start () {

		grid = SuckLess.Get<Grid> (gameObject);
		StartCoroutine (DoIt ());

	}

	IEnumerator DoIt () {

		var ingame = grid.ingame;
	
		while (ingame.wordlist == null || ingame.wordlist.words == null) yield return 0;

		foreach (var w in SuckLess.Shuffled(ingame.wordlist.words)) {

			var cells = ingame.FindWord (w.txt);
			var start = cells [0];
			var end = SuckLess.Last (cells);
			var line = grid.CreateLine ();

			if (!start) yield break; // Assume app is closing
			if (!end) yield break; // Unknown error;
			if (!line) yield break;

			line.SetStart (start.transform.localPosition);

			var dest = end.transform.localPosition;

			var first = start.transform.localPosition;
			var start_time = Time.time;
			var dt = 0f;
			// Each cell adds 0.4 s of drawing time, so a 5-cell word takes 2 s; fast mode fixes it
			// at 0.3 s.
			var total_time = (cells.Length * 2f / 5f);
			if (fast) total_time = 0.3f;
			while (true) {
				dt = (Time.time - start_time) / total_time;
				// The stop flag lets one last frame render with the end exactly on dest before the
				// loop exits.
				var stop = dt > 1f;
				if (stop) dt = 1f;
				dt = Ease.QuadInOut(dt);
				var pos = Vector3.Lerp(first, dest, dt);
				if (line != null) line.end = pos;
				yield return 0;
				if (stop) break;
			}

			if (line != null) line.SetEnd (dest);
			if (line != null) {
				line.TheEnd (new System.Collections.Generic.List<Cell>(cells));
				InGame.I.Found(w.txt);
			}

			var delay = 1.8f;
			if (fast) delay = 0.3f;
			yield return new WaitForSeconds(delay);

		}

	}

}
