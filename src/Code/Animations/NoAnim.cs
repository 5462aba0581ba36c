/*
 * A component with an empty Start and no behaviour of its own.
 */
using UnityEngine;

public class NoAnim : MonoBehaviour {

	void Start () {
	
	}

}
