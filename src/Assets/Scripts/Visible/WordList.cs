/*
 * Builds the on-screen word list. SetWords destroys the old entries, clones the word prefab for
 * each string into a three-column grid and, on hard difficulty, adds a blindfold whose Create runs
 * a frame later. NotFound and NotRevealed filter the current entries, and BlinkError flashes every
 * label red for 0.6 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WordList : MonoBehaviour {
	public static WordList I;
	public List<Word> words = new List<Word>();
	public GameObject prefab_blindfold;

	public WordList() {
		I = this;
	}

	public void SetWords(string[] ws) {
		Clean();
		int i = 0;
		foreach (string w in ws) {
			GameObject g = Instantiate(InGame.I.prefab_word);
			g.name = w;
			g.WithParent(gameObject);
			// Columns sit at x = -200, 0 and 200, and rows are 45 apart going down, so i = 4 lands
			// at (0, -45).
			g.transform.localPosition = new Vector3(-200 + 200 * (i % 3), -45 * (i / 3), 0);
			g.Get<UILabel>("Label").text = w;
			Word word = g.Get<Word>();
			word.txt = w;
			words.Add(word);
			if (Loader.difficulty == Diff.HARD) {
				GameObject b = Instantiate(prefab_blindfold);
				b.WithParent(gameObject);
				Blindfold blindfold = b.Get<Blindfold>();
				blindfold.word = g;
				word.blindfold = blindfold;
				StartCoroutine(CreateLater(blindfold));
			}
			i++;
		}
	}

	IEnumerator CreateLater(Blindfold b) {
		yield return 0;
		b.Create();
	}

	public void Clean() {
		foreach (Word w in words)
			Destroy(w.gameObject);
		words.Clear();
	}

	public List<Word> NotFound() {
		List<Word> ret = new List<Word>();
		foreach (Word w in words)
			if (!w.found)
				ret.Add(w);
		return ret;
	}

	public List<Word> NotRevealed() {
		List<Word> ret = new List<Word>();
		foreach (Word w in words)
			if (!w.found && !w.revealed)
				ret.Add(w);
		return ret;
	}

	public void BlinkError() {
		StartCoroutine(DoBlinkError());
	}

	IEnumerator DoBlinkError() {
		float start = Time.time;
		float dt;
		while ((dt = Time.time - start) < 0.6f) {
			float f = Blink.F(dt);
			foreach (Word w in words) {
				UILabel l = w.gameObject.Get<UILabel>("Label");
				// f drains green and blue, so a value of 1 gives pure red; alpha is kept so that
				// found words stay faded.
				l.color = new Color(1, 1 - f, 1 - f, l.alpha);
			}
			yield return 0;
		}
		foreach (Word w in words) {
			UILabel l = w.gameObject.Get<UILabel>("Label");
			l.color = new Color(1, 1, 1, l.alpha);
		}
	}
}
