/*
 * On start, loads the persisted prompt settings and watches level changes. Each new multiple of 10
 * reached asks for a rating on odd tens when enabled, otherwise asks for a share. Example: level
 * 30 gives index 3, which is odd, so the rate popup is used.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Main : MonoBehaviour {
	public static Main I;
	public Persistant_int AskForIndex;
	public Persistant_bool Do_AskForRate;
	public Persistant_bool Do_AskForShare;

	public Main() {
		I = this;
	}

	void Start() {
		D.track("Home/Start");
		PluginScript.Instance.showPromo();
		PluginScript.Instance.startAsk4Rate();

		AskForIndex = Memory.Get("ask_for_index", 0);
		Do_AskForRate = Memory.Get("do_ask_for_rate", true);
		Do_AskForShare = Memory.Get("do_ask_for_share", true);
		
		Pref.I.Level.OnChange += lvl => {
			int index = lvl/10;
			if(index > AskForIndex.Value)
				AskForIndex.Value = index;
			else return;
			if(Do_AskForRate.Value && index%2==1)
				StartCoroutine(WaitInGame(AskForRate.I));
			else if (Do_AskForShare.Value)
				StartCoroutine(WaitInGame(AskForShare.I));
		};
	}

	/// <summary>
	/// Shows the popup only after the game screen has stayed current with no popup for more than 3
	/// seconds; any interruption restarts the wait.
	/// </summary>
	IEnumerator WaitInGame(MonoBehaviour m) {
		while(true) {
			Debug.Log("WaitIngame: " + m);
			while (Automata.I.current != InGame.I.gameObject || Automata.I.popup != null)
				yield return 0;
			float start = Time.time;
			bool waited = false;
			while (Automata.I.current == InGame.I.gameObject && Automata.I.popup == null) {
				if(Time.time - start > 3) {
					waited = true;
					break;
				}
				yield return 0;
			}
			if (waited)
				break;
			
			yield return 0;
		}

		Automata.I.ShowPopup(m);
	}
}
