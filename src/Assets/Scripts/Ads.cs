using UnityEngine;

public class Ads : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		bool show = Automata.I.current == InGame.I.gameObject   &&   Automata.I.popup != Shop.I.gameObject;
		show = show	||  Automata.I.popup == Quit.I.gameObject;

		// Runs every frame; D.ShowAds returns at once when banner 0 is already up.
		if (show) {
			D.ShowAds(0);
		} else {
			D.HideAds();
		}
	}
}
