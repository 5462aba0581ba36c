/*
 * Quit confirmation: Yes ends the application, while Close, No and back only close the popup, and
 * Other Games calls D.OtherGames.
 */
using UnityEngine;

public class Quit : MonoBehaviour {
	public static Quit I;
	public Quit() { I = this; }
	void OnBack() {
		Automata.I.ClosePopup();
	}
	void Start () {
		this.Find("Close").OnClick().Run += () => {
			D.track("Quit/Close");
			Automata.I.ClosePopup();
		};
		this.Find("Yes").OnClick("c").Run += () => {
			D.track("Quit/Yes");
			Application.Quit ();
		};
		this.Find("No").OnClick().Run += () => {
			D.track("Quit/No");
			Automata.I.ClosePopup();
		};
		this.Find("Other Games").OnClick().Run += () => {
			D.track("Quit/OtherGames");
			D.OtherGames();
		};
	}
}
