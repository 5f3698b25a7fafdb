/*
 * Tips the truck's carriage and swings its door. OnOpenCarriage and OnCloseCarriage set isUp and
 * run local iTween rotations and scales on the carriage and both support chains over
 * animationTime. Meanwhile ControlButtonEnebled disables GameMain's unload button and plays the
 * carriage sound for the same length. Each unpaused frame, Update turns the door toward the open
 * or closed limit chosen by isUp.
 */
using UnityEngine;
using System.Collections;

public class UnloadControl : MonoBehaviour {

	public GameObject carriage;
	public GameObject door;
	public bool isUp;
	public Vector2 carriageRotationLimit;
	public Vector2 doorRotationLimit;
	/// <summary>
	/// The door turns three times this per frame; at 0.5 that is 1.5 degrees per frame, so its
	/// speed depends on frame rate.
	/// </summary>
	public float rotationSpeed = 0.5f;
	/// <summary>
	/// Each support array needs at least three entries: the first is rotated and the next two are
	/// scaled.
	/// </summary>
	public GameObject[] support1;
	public GameObject[] support2;
	public string sd = "0.75, 1.5, 0.5";
	public float animationTime = 1.1f;

	private static UnloadControl instance = null;
	
	
	public static UnloadControl GetInstance()
	{
		return instance;
	}
	

	// Use this for initialization
	void Start () {
		instance = this;
		// The volume is taken once, so sound changes made after this scene starts do not reach the
		// carriage.
		carriage.audio.volume = GameData.soundValue;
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
			if (isUp)
			{
				// Opening steps while below the limit, so the door can overshoot
				// doorRotationLimit.y by up to one step.
				if(door.transform.localRotation.eulerAngles.z < doorRotationLimit.y)
				{
					door.transform.Rotate(0,0,rotationSpeed * 3.0f);
				}
			}else
			{
				// Closing steps only if the result stays above the lower limit. With the 1.5
				// degree step and a limit of 0, a door at 1.0 stops there, since 1.0 minus 1.5 is
				// below 0.
				if(door.transform.localRotation.eulerAngles.z - rotationSpeed * 3.0f > doorRotationLimit.x)
				{
					// eulerAngles.z is reported from 0 to 360, so a door tilted just below zero
					// reads near 360; this guard keeps such values from being driven further down.
					if (door.transform.localRotation.eulerAngles.z < 180.0f)
					{
						door.transform.Rotate(0,0,-rotationSpeed * 3.0f);
					}
				}
			}
		}
		}
		
	}

	public void OnOpenCarriage()
	{
		isUp = true;
		StartCoroutine (ControlButtonEnebled ());

		// The support rotations take animationTime times 1.1 when opening, so they finish slightly
		// after the button is re-enabled.
		iTween.RotateTo(support1[0], iTween.Hash("rotation", new Vector3(0, 90, 4), "time", animationTime * 1.1f,
		                                         "islocal", true,"easetype","easeOutSine"));
		iTween.ScaleTo(support1[1], iTween.Hash("scale", new Vector3(1.2f, 1.2f, 2.0f), "time", animationTime,
		                                         "islocal", true,"easetype","linear"));
		iTween.ScaleTo(support1[2], iTween.Hash("scale", new Vector3(1.032888f, 1.032888f, 1.2f), "time", animationTime,
		                                        "islocal", true,"easetype","linear"));
		
		iTween.RotateTo(support2[0], iTween.Hash("rotation", new Vector3(0, 90, 4), "time", animationTime * 1.1f,
		                                         "islocal", true,"easetype","easeOutSine"));
		iTween.ScaleTo(support2[1], iTween.Hash("scale", new Vector3(1.2f, 1.2f, 2.0f), "time", animationTime,
		                                        "islocal", true,"easetype","linear"));
		iTween.ScaleTo(support2[2], iTween.Hash("scale", new Vector3(1.032888f, 1.032888f, 1.2f), "time", animationTime,
		                                        "islocal", true,"easetype","linear"));
		
		// The carriage tips to 65 degrees about its local z axis, and OnCloseCarriage returns it
		// to 0.
		iTween.RotateTo(carriage, iTween.Hash("rotation", new Vector3(0, 270, 65), "time", animationTime,
		                                      "islocal", true,"easetype","linear"));
	}

	public void OnCloseCarriage()
	{
		isUp = false;
		StartCoroutine (ControlButtonEnebled ());

		iTween.RotateTo(support1[0], iTween.Hash("rotation", new Vector3(0, 90, 93), "time", animationTime * 1.0f,
		                                         "islocal", true,"easetype","easeInSine"));
		iTween.ScaleTo(support1[1], iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.0f), "time", animationTime,
		                                        "islocal", true,"easetype","linear"));
		iTween.ScaleTo(support1[2], iTween.Hash("scale", new Vector3(1.032888f, 1.032888f, 0.5f), "time", animationTime,
		                                        "islocal", true,"easetype","linear"));
		
		iTween.RotateTo(support2[0], iTween.Hash("rotation", new Vector3(0, 90, 93), "time", animationTime * 1.0f,
		                                         "islocal", true,"easetype","easeInSine"));
		iTween.ScaleTo(support2[1], iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.0f), "time", animationTime,
		                                        "islocal", true,"easetype","linear"));
		iTween.ScaleTo(support2[2], iTween.Hash("scale", new Vector3(1.032888f, 1.032888f, 0.5f), "time", animationTime,
		                                        "islocal", true,"easetype","linear"));
		
		iTween.RotateTo(carriage, iTween.Hash("rotation", new Vector3(0, 270, 0), "time", animationTime,
		                                      "islocal", true,"easetype","linear"));
	}

	public IEnumerator ControlButtonEnebled()
	{
		// The unload button stays off for exactly animationTime, the length of the main tweens, so
		// it cannot be pressed again mid-motion.
		GameMain.GetInstance ().unloadButton.enabled = false;

		carriage.audio.Play ();

		yield return new WaitForSeconds (animationTime);

		GameMain.GetInstance ().unloadButton.enabled = true;
		carriage.audio.Stop ();
	}

	void OnGUI()
	{
		
	}


}
