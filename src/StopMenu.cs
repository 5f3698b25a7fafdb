/*
 * Runs the pause menu. Start wires up Continue and Retry, then hides the menu, which also unhooks
 * Back and Choose through OnDisable. Show re-enables the menu, rehooks those buttons, sets
 * GameData.isStop and pops the menu open from zero scale over 0.3 seconds. Hide stops that tween,
 * collapses the menu and clears isStop.
 */
using UnityEngine;

public class StopMenu : MonoBehaviour {

	public tk2dUIItem continueButton;
	public tk2dUIItem chooseButton;
	public tk2dUIItem retryButton;
	public tk2dUIItem backButton;
	public tk2dSprite textSprite;
	public tk2dUIToggleButton stopButton;

	void OnEnable()
	{
		backButton.OnClick += GameData.LoadStartSurface;
		chooseButton.OnClick += GameData.LoadChooseLevel;
	}
	
	void OnDisable()
	{
		backButton.OnClick -= GameData.LoadStartSurface;
		chooseButton.OnClick -= GameData.LoadChooseLevel;
	}

	// Use this for initialization
	void Start () {
		continueButton.OnClick += ContinueGame;
		retryButton.OnClick += OnReset;
		
		transform.localScale = new Vector3 (0, 0, 1);
		gameObject.active = false;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnReset()
	{
		GameData.Reset ();
		// Reloads whichever scene is open after clearing the game state, so Retry works on any
		// level.
		Application.LoadLevel (Application.loadedLevelName);
	}

	public void Show()
	{
		gameObject.active = true;
		transform.localScale = new Vector3 (0, 0, 1);

		GameData.isStop = true;
		iTween.ScaleTo(gameObject, iTween.Hash("name", "stopmenu", "time", 0.3, "x", 1, "y", 1, "EaseType", "easeOutBack")); 
	}

	void ContinueGame()
	{
		// Continue only flips the pause toggle back on; it does not call Hide directly.
		stopButton.IsOn = true;
	}

	public void Hide()
	{
		if (gameObject.GetComponent<iTween>() != null)
		{
			iTween.StopByName("stopmenu");
		}

		transform.localScale = new Vector3(0,0,1);
		GameData.isStop = false;
		gameObject.active = false;
	}
}
