/*
 * Component whose Update does nothing each frame.
 */
using UnityEngine;

public class KeepAligned : MonoBehaviour {
	void Update() {
	}
}
