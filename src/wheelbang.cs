/*
 * Keeps a visual wheel on its WheelCollider. A raycast down from the collider's centre, reaching
 * suspension plus radius, sets the position: on a hit, the wheel sits one radius above the contact
 * point; on a miss, it hangs at full suspension travel. The rotation combines the collider's
 * orientation, accumulated spin, steer angle and a fixed 90 degree roll.
 */
using UnityEngine;

public class wheelbang : MonoBehaviour {
	
	private float rotationValue;
	
	public WheelCollider CorrespondingCollider;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 colliderCenterPoint = CorrespondingCollider.transform.TransformPoint(CorrespondingCollider.center);
		RaycastHit hit;
		
		if ( Physics.Raycast (colliderCenterPoint, -CorrespondingCollider.transform.up, out hit, CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius) ) {
			transform.position = hit.point + (CorrespondingCollider.transform.up * CorrespondingCollider.radius);
		}
		else {
			transform.position = colliderCenterPoint - (CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance);
		}
		
		transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler(rotationValue, CorrespondingCollider.steerAngle, 90);
		// 360 / 60 is exact integer division giving 6, so rpm becomes degrees per second: 100 rpm
		// is 600 degrees per second. The spin is applied on the next frame.
		rotationValue += CorrespondingCollider.rpm * (360 / 60) * Time.deltaTime;
	}
}
