/*
 * Shows a popup whose description label is refilled from TextManager only when the active language
 * differs from the one last shown; Close logs and closes the popup.
 */
using UnityEngine;

public class About : MonoBehaviour {
	public static About I;

	public string lg;

	public About () {
		I = this;
	}
	// Use this for initialization
	void Start () {
		this.Find("Close").OnClick().Run += OnBack;
		Refresh();
	}

	public void OnBack() {
		D.track("About/Close");
		Automata.I.ClosePopup();
	}

	// Update is called once per frame
	void Update () {
		Refresh();
	}

	void Refresh() {
		if (lg == TextManager.I.lang) return;
		this.Find("Descr").Get<UILabel>("Label").text = TextManager.I.Description();
		lg = TextManager.I.lang;
	}
}
