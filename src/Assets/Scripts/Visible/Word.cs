/*
 * Polls the game's found words each frame; the first time its text is among them, its label fades
 * to 0.35 alpha and Reveal removes any blindfold, once.
 */
using UnityEngine;

public class Word : MonoBehaviour {
	public string txt;
	public bool revealed;
	public bool first_letter_revealed;
	public Blindfold blindfold;
	bool was_found;

	public bool found {
		get { return InGame.I.words_found.Contains(txt); }
	}

	public void Reveal() {
		if (revealed)
			return;
		revealed = true;
		if (blindfold)
			blindfold.Remove();
	}

	public void RevealFirstLetter() {
		first_letter_revealed = true;
	}

	void Update() {
		if (was_found || !found)
			return;
		was_found = true;
		gameObject.Get<UILabel>("Label").alpha = 0.35f;
		Reveal();
	}
}
