/*
 * Share prompt: Yes and DoNotAskAgain both set the stored do_ask_for_share flag to false before
 * closing, and Yes then calls D.Share(); No only logs and closes, leaving the flag as it was.
 */
using UnityEngine;
using System;

public class AskForShare : MonoBehaviour {
	public static AskForShare I;
	
	public AskForShare () {
		I = this;
	}
	// Use this for initialization
	void Start () {
		this.Find("Yes").OnClick().Run += () => {
			D.track("AskForShare/Yes");
			Memory.Get("do_ask_for_share", true).Value = false;
			Automata.I.ClosePopup();
			D.Share();
		};
		this.Find("No").OnClick().Run += () => {
			OnBack();
		};
		this.Find("DoNotAskAgain").OnClick().Run += () => {
			D.track("AskForShare/DoNotAskAgain");
			Memory.Get("do_ask_for_share", true).Value = false;
			Automata.I.ClosePopup();
		};
	}

	void OnBack() {
		D.track("AskForShare/No");
		Automata.I.ClosePopup();
	}
}
