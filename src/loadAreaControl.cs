/*
 * Starts the conveyor once the car has been in the loading area for over a second of unpaused
 * play. Entering resets stateTime to 0, and once it passes 1.0 the conveyor starts and the timer
 * is parked at 200.
 */
using UnityEngine;

public class loadAreaControl : MonoBehaviour {

	public float stateTime;

	// Use this for initialization
	void Start () {
		// The value 200 means idle: the window check needs a value below 200, so nothing starts
		// until a car enters.
		stateTime = 200;
	}

	// Update is called once per frame
	void Update () {
		if (GameData.isWin){
		}
		else
		{
		if (GameData.isGameOver ||  GameData.isStop) 
		{
		}
		else
		{
			stateTime += Time.deltaTime;
			if(stateTime > 1.0f && stateTime < 200.0f)
			{
				TransmissionControl.GetInstance().StartTransmit();
				stateTime = 200;
			}
		}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.transform.root.gameObject.name == "Car")
		{
			stateTime = 0;
		}
	}

}
