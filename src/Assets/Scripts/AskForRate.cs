/*
 * Rate prompt: Yes and DoNotAskAgain both set the stored do_ask_for_rate flag to false before
 * closing, and Yes then calls D.Rate(); No only logs and closes, leaving the flag as it was.
 */
using UnityEngine;
using System;

public class AskForRate : MonoBehaviour {
	public static AskForRate I;

	public AskForRate () {
		I = this;
	}
	// Use this for initialization
	void Start () {
		this.Find("Yes").OnClick().Run += () => {
			D.track("AskForRate/Yes");
			Memory.Get("do_ask_for_rate", true).Value = false;
			Automata.I.ClosePopup();
			D.Rate();
		};
		this.Find("No").OnClick().Run += () => {
			OnBack();
		};
		this.Find("DoNotAskAgain").OnClick().Run += () => {
			D.track("AskForRate/DoNotAskAgain");
			Memory.Get("do_ask_for_rate", true).Value = false;
			Automata.I.ClosePopup();
		};
	}

	void OnBack() {
		D.track("AskForRate/No");
		Automata.I.ClosePopup();
	}
}
