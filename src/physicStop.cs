/*
 * Freezes this rigidbody while the game is paused. The first paused frame saves its linear and
 * angular velocity and makes it kinematic; the first frame after the pause switches it back to
 * dynamic and restores both velocities.
 */
using UnityEngine;

public class physicStop : MonoBehaviour {

	Vector3 saveVelocity;
	Vector3 saveAngleVelocity;
	bool hasSave;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (GameData.isStop)
		{
			// hasSave makes sure the velocities are saved only once per pause, before the body
			// goes kinematic.
			if (hasSave == false)
			{
				hasSave = true;

				saveVelocity = rigidbody.velocity;
				saveAngleVelocity = rigidbody.angularVelocity;

				rigidbody.isKinematic = true;
				Debug.Log("dsfsdfd");
			}
		}
		else
		{
			if (hasSave)
			{
				rigidbody.isKinematic = false;

				hasSave = false;
				// The velocities are restored only after isKinematic is cleared, once the body is
				// dynamic again.
				rigidbody.velocity = saveVelocity;
				rigidbody.angularVelocity = saveAngleVelocity;
			}
		}
	}

	void FixUpdate()
	{
	}
}
