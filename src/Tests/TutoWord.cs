/*
 * Teaches the first word. On level 0, once the game screen is showing, a hand sprite glides over
 * the letters of a random word while a grid line is drawn behind it. Each 2-second pass is
 * followed by a fade and a 2-second pause, and this repeats until any word is found. The line and
 * this component are then removed. Past level 0, the component just destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class TutoWord : MonoBehaviour
{
	GameObject hand;

	void Start () {
		hand = SuckLess.Get(gameObject, "Hand");
	}

	bool visible = true;

	public TutoWord() {}

	public void Init() {
		StopCoroutine("ShowWord");
		StartCoroutine(ShowWord());
	}

	IEnumerator ShowWord() {
		yield return Tutorial.I.WaitForLevel(0);

		int current = Pref.I.Level.Value;

		if (current > 0) {
			Destroy(this);
			yield break;
		}

		yield return Tutorial.I.WaitForInGame();

		yield return new WaitForSeconds(4);

		Transform start = null;
		Transform end = null;

		yield return 0;

		InGame ig = InGame.I;
		string[] ws = ig.words;

		if (ws.IsEmpty())
			yield break;

		// Rounding gives the first and last word half the weight of the others: with 5 words,
		// index 0 needs a value below 0.125.
		int index = (int) Mathf.Round((ws.Length - 1) * UnityEngine.Random.value);
		string w = ws[index];
		var cs = ig.FindWord(w);

		start = cs[0].transform;
		end   = cs.Last().transform;

		/* Now we can do the line by the hand, I hope */
		float dt = 0;
		float init = Time.time;
		float LEN = 2;

		/* Initialisation */
		Grid grid = InGame.I.grid;
		Line line = grid.CreateLine();
		line.SetStart(start.localPosition);

		Start();
		SetAlpha(0, line.gameObject, hand);

		bool stop = false;

		// Run until the word is found
		while (InGame.I.words_found.IsEmpty()) {
			dt = 0;
			init = Time.time;
			LEN = 2;

			while (dt < 1) {
				// A pass stops early if the player starts a line, a word is found, an object is
				// gone or the game screen is left.
				stop = grid.line != null || !InGame.I.words_found.IsEmpty();
				stop = stop || hand == null || start == null;
				stop = stop || end == null || line == null;
				if (stop) break;
				if (NotInGame()) break;

				float t = Ease.QuadInOut(dt);

				hand.transform.position = start.position.Lerp(t, end.position);

				{
					var v = hand.transform.localPosition;

					// Offsets the hand 20 units right and down, scaled by UI.rW and UI.rH.
					float dx = +20 * UI.rW;
					float dy = -20 * UI.rH;

					hand.transform.localPosition = new Vector3(v.x + dx, v.y + dy, 0);
				}

				{
					Vector3 e = end.localPosition;
					Vector3 s = start.localPosition;

					// The floor of 0.01 keeps the line from having zero length at the start.
					line.end = Vector3.Lerp(s, e, (t > 0.01f ? t : 0.01f));

					line.Update();
				}

				/* Show */
				SetAlpha(1, line.gameObject, hand);

				yield return 0;

				dt = (Time.time - init) / LEN;
			}

			/* Disapear */
			if (line != null && hand != null) {
				if (line.gameObject != null) {
					yield return StartCoroutine(Disapear(line.gameObject, hand));
				}
			}

			yield return new WaitForSeconds(2);
		}

		if (line != null) {
			var g = line.gameObject;

			if (g != null && hand != null) {
				yield return StartCoroutine(Disapear(g, hand));
			}

			if (g != null) { // A line is a child.
				Destroy(g);
			}
		}

		Destroy(this);
	}

	private bool NotInGame() {
		return Automata.I.current != InGame.I.gameObject;
	}

	private void SetAlpha(float f, GameObject line, GameObject hand)
	{
		UISprite sprite1 = SuckLess.Get<UISprite>(hand);
		UISprite sprite2 = SuckLess.Get<UISprite>(line.gameObject);

		sprite1.alpha = sprite2.alpha = f;

		// Disapear skips its fade when this is false.
		visible = f > 0.01;
	}

	IEnumerator Disapear (GameObject line, GameObject hand) {
		if (!visible)
			yield break;

		float dt = 0;
		float init = Time.time;
		float LEN = 0.5f;

		UISprite sprite1 = SuckLess.Get<UISprite>(hand);
		UISprite sprite2 = SuckLess.Get<UISprite>(line.gameObject);

		while (dt < 1) {
			sprite2.alpha = sprite1.alpha = 1 - dt;

			yield return 0;
			dt = (Time.time - init) / LEN;
		}

		visible = false;
	}
}
