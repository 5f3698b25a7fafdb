using UnityEngine;

/// <summary>
/// Tracks whether any camera currently renders this object, through Unity's visibility callbacks.
/// </summary>
public class CameraViewTest : MonoBehaviour {

	public bool isRendering = false;
	// Use this for initialization
	void OnBecameInvisible() {
		isRendering = false;
	}
	void OnBecameVisible() {
		isRendering = true;
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
