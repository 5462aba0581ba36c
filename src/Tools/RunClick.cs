/*
 * Clicking raises Run and plays a sound. By default that is the shared pop sound, unless NoSound
 * was called.
 */
using UnityEngine;

public class RunClick : MonoBehaviour {
  public delegate void ClickEvent();
  public event ClickEvent Run = delegate {};
	public string default_key;
	public AudioSource sound;

	public bool dosound = true;
	
	void Start() {
		if (sound == null) {
			// An unset sound falls back to the shared pop sound.
			sound = Sounds.I.pop;
		}
	}

  void OnClick() {
    if (Run != null) {
      Run();
    }

		Sound();
  }

	void Update() {
		// A key press fires the click only when the active layer equals this object's layer.
		if (!default_key.IsEmpty() && Input.GetKeyDown(default_key) && (int)Automata.I.active_layer == gameObject.layer) {
			OnClick();
		}
	}

	void Sound() {
		if (dosound && sound != null) {
			sound.P();
		}
	}

	public RunClick NoSound() {
		dosound = false;
		return this;
	}

	public RunClick WithSound(AudioSource s) {
		sound = s;
		return this;
	}
}
