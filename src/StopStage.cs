/*
 * Decides when a stop level is won. Both StopCube triggers must have held the vehicle for over a
 * second, and its yaw must lie within 20 degrees of this object's yaw. Then it sets the stop and
 * win flags and spawns WinMenu under tk2dUIManager, and winOver makes sure this happens only once.
 */
using UnityEngine;

public class StopStage : MonoBehaviour {
	
	public StopCube cube1;
	public StopCube cube2;
	public bool isShowCube;

	private bool winOver;

	private string notice;
	void Start()
	{
		if ( !isShowCube)
		{
			cube2.renderer.enabled = false;
			cube1.renderer.enabled = false;
		}
	}

	void Update()
	{
		if (!winOver  && !GameData.isGameOver)
		{
			if(cube1.time > 1.0f && cube2.time > 1.0f)
			{
				float angle = Mathf.Abs( transform.eulerAngles.y - cube2.hitObject.transform.eulerAngles.y);
				// The second test covers wrap-around: a stage yaw of 10 against a vehicle yaw of
				// 355 gives 345, which is above 340 and so counts as aligned.
				if (angle < 20.0f ||  angle > (360.0f - 20.0f))
				{
					winOver = true;
					GameData.isStop = true;
					GameData.isWin = true;

					GameObject parent = GameObject.Find("tk2dUIManager");
					GameObject menuUI = (GameObject)Instantiate(Resources.Load("Prefab/WinMenu"));
					menuUI.transform.parent = parent.transform;
				}
			}
		}
	}
	
	void OnGUI()
	{
		
	}

}
