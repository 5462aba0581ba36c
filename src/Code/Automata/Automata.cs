/*
 * Scene state machine. It holds one current scene plus at most one popup. It switches each scene's
 * camera on or off and limits input to the active layer. Deactivation of the outgoing scene is
 * deferred through AfterTween, and activation through BeforeTween.
 */
using UnityEngine;

public class Automata : MonoBehaviour {

	public static Automata I;

	public Automata() {
		I = this;
	}

	public GameObject[] scenes;

	public GameObject current;
	public GameObject popup;

	public LayerMask active_layer = 0;

	public void Start() {

		var s = new MonoBehaviour[] {
			InGame.I,
			EndGame.I,
			Home.I,
			Language.I,
			Shop.I,
			Pause.I,
			Quit.I,
			Difficulty.I,
			GooglePlus.I,
			AskForRate.I,
			AskForShare.I,
			About.I,
		};

		var n = s.Length;

		scenes = new GameObject[n];
		// initialized is still false here, so SetState runs even when a camera already matches the
		// requested state.
		for (var i=0; i<n; i++) {
			scenes[i] = s[i].gameObject;
			NGUITools.SetLayer(scenes[i], scenes[i].layer);
			SetState(scenes[i], false);
		}

		current = popup = null;
		Show (Home.I);

		initialized = true;
	}

	void Update() {
		if (Input.GetKeyUp(KeyCode.Escape)) {

			if (FuckingHackForFuckingCode.Instance.mmusiaIsOpen) { // нужно, так как при клике назад таск-менеджер и так крашит прогу
				return;
			}

			OnBack ();
		}
	}

	public void Show (MonoBehaviour stage) {
		Show (stage.gameObject);
	}

	public void Show(GameObject stage) {
		// Clearing input on the outgoing scene's camera first stops clicks during the transition.
		// The `after` step then hides the previous scene and restores input to the new one, unless
		// a popup is open.
		ClosePopup ();

		var previous = current;

		System.Action after = () => {
			if (previous != null) SetState(previous, false);

			if (current != null && popup == null) {
				active_layer = current.layer;
				SuckLess.Get<UICamera>(current, "Camera").eventReceiverMask = 1 << active_layer;
			}
		};

		if (current != null) {
			SuckLess.Add<AfterTween>(current).Run += after;

			current.SendMessage("OnLeave");
			SuckLess.Get<UICamera>(current, "Camera").eventReceiverMask = 0;
			current = stage;
		} else { current = stage; after(); }

		SetState(current, true);

	}

	public void ShowPopup (MonoBehaviour p) {
		ShowPopup (p.gameObject);
	}

	public void ShowPopup (GameObject p) {
		// Passing false keeps the current scene's input off, because the new popup takes it over.
		if (popup != null) ClosePopup (false);

		popup = p;

		var closing = popup.GetComponent<AfterTween> ();
		// If this popup is still closing, its pending AfterTween would hide it later, so that
		// tween is removed. The camera is deactivated so that SetState, which skips cameras
		// already in the requested state, goes ahead.
		if (closing != null) { Destroy (closing); SuckLess.Get (popup, "Camera").active = false; }
		SetState (popup, true);
		if (current != null) SuckLess.Get<UICamera> (current, "Camera").eventReceiverMask = 0;
		active_layer = popup.layer;
	}

	public void ClosePopup () {
		ClosePopup (true);
	}

	public void ClosePopup (bool activateCurrent) {
		if (popup == null) return;

		// p keeps the popup for the deferred step, because the field is cleared right away.
		var p = popup;

		System.Action after = () => {
			SetState(p, false);
			if (current != null && popup == null) {
				active_layer = current.layer;
				if (activateCurrent) SuckLess.Get<UICamera> (current, "Camera").eventReceiverMask = 1 << active_layer;
			}
		};

		SuckLess.Add<AfterTween>(popup).Run += after;

		popup.SendMessage("OnClosePopup");
		SuckLess.Get<UICamera> (popup, "Camera").eventReceiverMask = 0;
		popup = null;

	}

	bool initialized = false;
	public void SetState (GameObject stage, bool is_active) {
		var c = SuckLess.Get (stage, "Camera");
		// After setup, this skips repeat requests, so OnEnter is not sent twice.
		if (initialized && c.active == is_active) return;
		if (is_active) stage.SendMessage ("OnEnter");
		System.Action before = () => {
			SetCameraMask(stage, (is_active) ? stage.layer : 0);
			c.active = is_active;
		};
		// Activation waits for BeforeTween, while deactivation takes effect immediately.
		if (is_active) SuckLess.Add<BeforeTween> (stage).Run += before;
		else before ();
	}

	void SetCameraMask (GameObject stage, int layer) {
		var c = SuckLess.Get (stage, "Camera");
		var u = SuckLess.Get<UICamera> (c);
		var p = SuckLess.Get<Camera> (c);
		// Event and culling masks both become 1 << layer. For deactivation layer is 0, so the mask
		// is 1.
		u.eventReceiverMask = p.cullingMask = 1 << layer;
	}

	public void OnBack () {
		// Back goes to the popup first, otherwise to the current scene.
		if (popup != null) {
			D.track (popup.name + "/OnBack");
			popup.SendMessage("OnBack");
		} else if (current != null) {
			D.track (current.name + "/OnBack");
			current.SendMessage("OnBack");
		}
	}
}
