/*
 * Moves the grid's whole tree back to the in-game layer and removes the grid's AutoPlay component,
 * if it has one.
 */
using UnityEngine;

public class Preview : MonoBehaviour {
	public static Preview I;

	public Preview() {
		I = this;
	}

	public void RestoreIngame() {
		GameObject g = Grid.I.gameObject;
		NGUITools.SetLayer(g, InGame.I.gameObject.layer);
		AutoPlay ap = g.GetComponent<AutoPlay>();
		if (ap != null)
			Destroy(ap);
	}
}
