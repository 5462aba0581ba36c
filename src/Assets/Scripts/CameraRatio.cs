using UnityEngine;

public class CameraRatio : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // Forces a 2:3 aspect whatever the screen shape.
        this.GetComponent<Camera>().aspect = 2f / 3f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
