/*
 * Measures how long a vehicle named Car or Carrier stays inside this trigger. Entering records the
 * vehicle in hitObject, each physics step inside adds fixedDeltaTime to time, and leaving resets
 * time to zero; StopStage reads both fields.
 */
using UnityEngine;

public class StopCube : MonoBehaviour
{
	public float time;
	public GameObject hitObject;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if(time > 0 && time <= 2.0f)
		{
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Assumes every collider that enters has an attached rigidbody, because the name check
		// reads its gameObject.
		if(other.attachedRigidbody.gameObject.name == "Car" || other.attachedRigidbody.gameObject.name == "Carrier")
		{
			hitObject = other.attachedRigidbody.gameObject;
		}
	}

	void OnTriggerStay(Collider other)
	{
		if(other.attachedRigidbody.gameObject.name == "Car" || other.attachedRigidbody.gameObject.name == "Carrier")
		{
			// OnTriggerStay runs once per physics step, so time comes out roughly in seconds of
			// contact.
			time += Time.fixedDeltaTime;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(other.attachedRigidbody.gameObject.name == "Car" || other.attachedRigidbody.gameObject.name == "Carrier")
		{
			time = 0.0f;
		}
	}
}
