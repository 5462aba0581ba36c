/*
 * Raises Run when this component is destroyed, so other code can react to teardown.
 */
using UnityEngine;
using System;

public class ActionDestroy : MonoBehaviour {
	public event Action Run = delegate {};

	void OnDestroy() {
		Run();
	}
}
