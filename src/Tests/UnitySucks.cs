/*
 * Logs, from a private OnEnter, whether the component is enabled.
 */
using UnityEngine;

public class UnitySucks : MonoBehaviour {
	public UnitySucks() { }

	private void OnEnter() {
		Debug.Log("this component is active = " + this.enabled);
	}
}
