using UnityEngine;

public class Ads : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		bool success = Automata.I.current == InGame.I.gameObject   &&   Automata.I.popup != Shop.I.gameObject;
		success = success	||  Automata.I.popup == Quit.I.gameObject;

		if (success) {
			D.ShowAds(0);
		} else {
			D.HideAds();
		}
	}
}
