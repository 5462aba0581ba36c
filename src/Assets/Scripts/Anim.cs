/*
 * Plays a Tween of Length seconds that passes Run a progress rising from 0 to 1 on enter. On leave
 * the progress falls from 1 to 0.
 */
using UnityEngine;
using System;

public class Anim : MonoBehaviour {
	public float Length = 1;
	public Action<float> Run = delegate {};
	public bool enter = true;
	public bool leave = true;

	public void Start() {
	}
	
	public void OnEnter() {
		if (!enter) { 
			return;
		}
		Tween tw = gameObject.Add<Tween>();
		tw.Length = Length;
		tw.Run += Run;
		tw.Init();
	}

	public void OnLeave() {
		if (!leave) { 
			return;
		}
		Tween tw = gameObject.Add<Tween>();
		tw.Length = Length;
		// Inverting the progress replays the enter animation backwards.
		tw.Run += (dt) => Run(1-dt);
		tw.Init();
	}

	public void OnShowPopup() {
		OnEnter();
	}

	public void OnClosePopup() {
		OnLeave();
	}

}
