/*
 * Runs the start menu. Start hides the More, Help and Setting buttons by flattening their vertical
 * scale, applies saved sound settings, then tweens those buttons back to full size with a bounce.
 * Update quits on the Android back key and, every timeInterval seconds, pulses the Start button up
 * to 1.1 scale; a delayed iTween callback into OnScaleBack shrinks it back. Each button click
 * loads its own scene, except More, which is handled by GameData.MoreGames.
 */
using UnityEngine;
using System.Collections;

public class StartSurfaceControl : MonoBehaviour
{

	public tk2dUIItem b_StartGame;
	public tk2dUIItem b_MoreGame;
	public tk2dUIItem b_Setting;
	public tk2dUIItem b_Help;

	public GameObject loadingPlayerPrefs;

	/// <summary>
	/// Countdown to the next pulse. It starts at zero, so the first pulse fires on the first frame.
	/// </summary>
	private float leftTime;
	public  float timeInterval = 2.5f;

	// Use this for initialization
	void Start () {
		leftTime = 0.0f;
		GameData.loadingPlayerPrefs = loadingPlayerPrefs;

		b_MoreGame.gameObject.transform.localScale = new Vector3 (1, 0, 1);
		b_Help.gameObject.transform.localScale = new Vector3 (1, 0, 1);
		b_Setting.gameObject.transform.localScale = new Vector3 (1, 0, 1);

		ReadPlayerPrefs ();
		StartCoroutine (ShowMovie ());
	}
	
	// Update is called once per frame
	void Update () {
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				Application.Quit();
			}
		}

		leftTime	-= Time.deltaTime;
		
		if (leftTime <= 0f)
		{
			// The pulse and the scale-back together take 2.5 seconds, the default interval, so a
			// new pulse starts as the last one ends.
			leftTime = timeInterval;
			iTween.ScaleTo(b_StartGame.gameObject, iTween.Hash("scale",new  Vector3(1.1f, 1.1f, 1.1f),
			                                                                 "time", 1.5f, "easetype", "easeInOutBack"));
			// A zero-length MoveTo with a 1.5 second delay works as a timer: iTween sends its
			// oncomplete message to this object once the grow tween has finished.
			iTween.MoveTo(gameObject, iTween.Hash("delay", 1.5f, "time", 0 ,"oncomplete", "OnScaleBack"));
		}
	}
	
	void OnEnable()
	{
		// Handlers are added here and removed in OnDisable, so enabling the menu again does not
		// stack duplicate subscriptions.
		b_StartGame.OnClick += StartGame;
		b_MoreGame.OnClick += GameData.MoreGames;
		b_Setting.OnClick += Setting;
		b_Help.OnClick += OnHelp;
	}

	void OnDisable()
	{
		b_StartGame.OnClick -= StartGame;
		b_MoreGame.OnClick -= GameData.MoreGames;
		b_Setting.OnClick -= Setting;
		b_Help.OnClick -= OnHelp;
	}

	void StartGame()
	{
		StartCoroutine (WaitAndLoadChooseLevel (0f));
	}
	public IEnumerator WaitAndLoadChooseLevel(float sec)
	{
		yield return new WaitForSeconds (sec);
		Application.LoadLevel ("ChooseLevel");
	}

	void Setting()
	{
		Application.LoadLevel ("Setting");
		Debug.Log ("Setting");
	}

	void OnHelp ()
	{
		Debug.Log ("Help");
		Application.LoadLevel ("Help");
	}
	void Quit()
	{
		Application.Quit ();
	}

	void ReadPlayerPrefs()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			// isPC is only ever cleared here, so on other platforms it keeps whatever value
			// GameData already holds.
			GameData.isPC = false;
		}

		if (Application.systemLanguage == SystemLanguage.English)
		{
			GameData.isEnglisgVersion = true;
		}
		else
		{
			GameData.isEnglisgVersion = true;
		}

		// Both sound switches are forced on. Only the volumes come from PlayerPrefs, each
		// defaulting to 1.0 when no value is saved.
		GameData.isOnSound = true;
		GameData.soundValue = PlayerPrefs.GetFloat("SoundValue", 1.0f);
		
		GameData.isOnBgm = true;
		GameData.bgmValue = PlayerPrefs.GetFloat("BgmValue", 1.0f);
		// Since isOnBgm was just set true, the music is never muted here. The main camera must
		// carry an AudioSource.
		Camera.main.audio.mute = !GameData.isOnBgm;
		Camera.main.audio.volume = GameData.bgmValue;
	}
	IEnumerator ShowMovie()
	{
		float m_time = 1.5f;
		iTween.ScaleTo(b_MoreGame.gameObject, iTween.Hash("name","Scale1","scale", Vector3.one, "time", m_time, "easetype", "easeOutBounce"));
		iTween.ScaleTo(b_Help.gameObject, iTween.Hash("name","Scale2","scale",  Vector3.one, "time", m_time, "easetype", "easeOutBounce"));
		iTween.ScaleTo(b_Setting.gameObject, iTween.Hash("name","Scale3","scale",  Vector3.one, "time", m_time, "easetype", "easeOutBounce"));

		// The three tweens have already started by this point; the yield exists only so the method
		// can run as a coroutine.
		yield return new WaitForSeconds(0f);
	}

	public void OnScaleBack()
	{
		Debug.Log ("Back "+Time.time);
		iTween.ScaleTo(b_StartGame.gameObject, iTween.Hash("scale", Vector3.one,
		                                                                  "time", 1.0f, "easetype", "easeInOutBack"));

	}
}
