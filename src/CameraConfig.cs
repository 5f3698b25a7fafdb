using UnityEngine;

public class CameraConfig : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Fixes this camera's width-to-height ratio at about 5:3 regardless of the screen.
        camera.aspect = 1.6666f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
