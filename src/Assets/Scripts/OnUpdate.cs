/*
 * Raises Run with this GameObject every frame. onUpdate adds one with a description label.
 */
using UnityEngine;
using System;

public class OnUpdate : MonoBehaviour {
	public string description = "On Update";

	public event Action<GameObject> Run = delegate {};

	void Update() {
		Run(gameObject);
	}
}



public static class Extend_OnUpdate {
	public static OnUpdate onUpdate(this GameObject g, string descr) {
		var sa = g.Add<OnUpdate>();
		sa.description = descr;
		return sa;
	}
}
