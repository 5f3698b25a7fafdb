/*
 * Keeps a camera within a square around a reference point after other movement has run each frame.
 * It copies the point's height, clamps the camera's x and z offsets from the point to plus or
 * minus changeValue, then turns the camera to face the target. Nothing happens until SetIn has
 * been called and isGod is true.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public GameObject target;
    public GameObject godPoint;
    public bool isGod = false;

    public float changeValue = 1.0f;

    private bool hasPoint = false;

	// Use this for initialization
	void Start () {
	
	}

    public void SetIn() {
        hasPoint = true;
    }

	// Update is called once per frame
	void LateUpdate () {
        if (hasPoint && isGod) {
            Vector3 temp = Vector3.zero;
            temp.y = godPoint.transform.position.y;
            temp.x = transform.position.x;
            temp.z = transform.position.z;
            // Example: with the point at x 10 and changeValue 5, a camera at x 17 is 7 away, so x
            // becomes 15; a camera at x 12 keeps its x.
            if (transform.position.x - godPoint.transform.position.x > changeValue) {
                temp.x = godPoint.transform.position.x + changeValue;
            }

            if (transform.position.x - godPoint.transform.position.x < -changeValue) {
                temp.x = godPoint.transform.position.x - changeValue;
            }

            if (transform.position.z - godPoint.transform.position.z > changeValue) {
                temp.z = godPoint.transform.position.z + changeValue;
            }

            if (transform.position.z - godPoint.transform.position.z < -changeValue) {
                temp.z = godPoint.transform.position.z - changeValue;
            }

            transform.position = temp;

            // Aiming runs after the position is set, so the view faces the target from the clamped
            // spot.
            transform.LookAt(target.transform);

        }
	}
}
