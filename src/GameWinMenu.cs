/*
 * Shows the level-complete screen and works out how many stars the player earned. Start compares
 * UnloadAreaControl's unload count with GameData's three thresholds to get a grade from 0 to 3. It
 * hides the stars and buttons by setting their scale to zero, then uses iTween to grow each earned
 * star in 0.8 s steps, with a rising star sound for each. After the last star, ShowButton brings
 * in the four buttons and plays the win sound. The grade is written to PlayerPrefs only when it
 * beats the saved one, and the buttons lead to GameData's scene loaders, a scene reload or the
 * next level.
 */
using LitJson;
using UnityEngine;
using com.google.ads;

public class GameWinMenu : MonoBehaviour
{

    public GameObject s1;
    public GameObject s2;
    public GameObject s3;
    public tk2dUIItem nextButton;
    public tk2dUIItem backButton;
    public tk2dUIItem resetButton;
    public tk2dUIItem chooseButton;
    /// <summary>
    /// Seconds until the buttons appear, equal to the delay of the last star tween at 0.8 s per
    /// star; for example, 3 stars gives 2.4.
    /// </summary>
    public float showtime=0;
    /// <summary>
    /// Stars earned, from 0 to 3; Start sets it before SaveGrade reads it.
    /// </summary>
    private int grade;
    public AudioSource starSound;
    public AudioSource winSound;
    //加载瞬间
    public GameObject loadingPlayerPrefs;

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable stops handlers from stacking up when the
    /// object is toggled off and on.
    /// </summary>
    private void OnEnable()
    {
        chooseButton.OnClick += GameData.LoadChooseLevel;
        backButton.OnClick += GameData.LoadStartSurface;
    }

    private void OnDisable()
    {
        chooseButton.OnClick -= GameData.LoadChooseLevel;
        backButton.OnClick -= GameData.LoadStartSurface;
    }

    private void LoadChooseLevel()
    {
        Application.LoadLevel("ChooseLevel");
    }

    private void LoadStartSurface()
    {
        Application.LoadLevel("StartSurface");
    }

    /// <summary>
    /// Keeps the best grade for each level, and debug builds use separate "DebugLevel" keys. A
    /// missing key reads as -1, so a first finish saves even grade 0, which marks the level as
    /// played. For example, a saved 2 followed by a new 1 writes nothing.
    /// </summary>
    private void SaveGrade()
    {
        if (GameData.isDebugVersioin)
        {
            if (grade > PlayerPrefs.GetInt("DebugLevel" + GameData.currentLevel, -1))
            {
                PlayerPrefs.SetInt("DebugLevel" + GameData.currentLevel, grade);
            }
        }
        else
        {
            if (grade > PlayerPrefs.GetInt("Level" + GameData.currentLevel, -1))
            {
                PlayerPrefs.SetInt(("Level" + GameData.currentLevel), grade);
            }
        }
    }
    // Use this for initialization
    void Start()
    {
        Instantiate(Resources.Load("housead"));

        // These two handlers are added here rather than in OnEnable, and no shown code removes
        // them.
        resetButton.OnClick += OnReset;
        nextButton.OnClick += OnNextLevel;
        // A zero scale hides stars and buttons until the tweens grow them to 1.
        s1.transform.localScale = new Vector3(0, 0, 1);
        s2.transform.localScale = new Vector3(0, 0, 1);
        s3.transform.localScale = new Vector3(0, 0, 1);
        nextButton.transform.localScale = new Vector3(0, 0, 1);
        backButton.transform.localScale = new Vector3(0, 0, 1);
        resetButton.transform.localScale = new Vector3(0, 0, 1);
        chooseButton.transform.localScale = new Vector3(0, 0, 1);
        // Thresholds are tested from highest down and the first match wins; for example, with
        // winGold 10 and winGilver 7, a count of 8 gives grade 2.
        if (UnloadAreaControl.GetInstance().unloadCount >= GameData.winGold)
        {
            grade = 3;
            showtime = 2.4f;
            iTween.ScaleTo(s1.gameObject, iTween.Hash("delay", 0.8, "time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
            iTween.ScaleTo(s2.gameObject, iTween.Hash("delay", 1.6, "time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
            iTween.ScaleTo(s3.gameObject, iTween.Hash("delay", 2.4, "time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
            // This zero-time MoveTo is used only for its delay, so that Play1 to Play3 run through
            // oncomplete at the moment each star appears.
            iTween.MoveTo(gameObject, iTween.Hash("delay", 0.8, "time", 0, "oncomplete", "Play1"));
            iTween.MoveTo(gameObject, iTween.Hash("delay", 1.6, "time", 0, "oncomplete", "Play2"));
            iTween.MoveTo(gameObject, iTween.Hash("delay", 2.4, "time", 0, "oncomplete", "Play3"));

        }
        else if (UnloadAreaControl.GetInstance().unloadCount >= GameData.winGilver)
        {
            grade = 2;
            showtime = 1.6f;
            iTween.ScaleTo(s1.gameObject, iTween.Hash("delay", 0.8, "time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
            iTween.ScaleTo(s2.gameObject, iTween.Hash("delay", 1.6, "time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
            iTween.MoveTo(gameObject, iTween.Hash("delay", 0.8, "time", 0, "oncomplete", "Play1"));
            iTween.MoveTo(gameObject, iTween.Hash("delay", 1.6, "time", 0, "oncomplete", "Play2"));

        }
        else if (UnloadAreaControl.GetInstance().unloadCount >= GameData.winCopper)
        {
            grade = 1;
            showtime = 0.8f;
            iTween.ScaleTo(s1.gameObject, iTween.Hash("delay", 0.8, "time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
            iTween.MoveTo(gameObject, iTween.Hash("delay", 0.8, "time", 0, "oncomplete", "Play1"));
        }
        else
        {
            // With no stars, nothing is tweened and the buttons appear at once.
            grade = 0;
            showtime = 0;
        }
        // ScaleTo with no target scale serves as a timer that calls ShowButton after showtime.
        iTween.ScaleTo(gameObject, iTween.Hash("delay", showtime, "oncomplete", "ShowButton"));
        // The grade is saved at once, before any of the animation has played.
        SaveGrade();
    }

    /// <summary>
    /// 显示按钮
    /// </summary>
    public void ShowButton()
    {
        iTween.ScaleTo(nextButton.gameObject, iTween.Hash("time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
        iTween.ScaleTo(resetButton.gameObject, iTween.Hash("time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
        iTween.ScaleTo(backButton.gameObject, iTween.Hash("time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
        iTween.ScaleTo(chooseButton.gameObject, iTween.Hash("time", 0.2, "x", 1, "y", 1, "EaseType", "easeOutBack"));
        // The win sound follows the music toggle and music volume, not the sound-effect settings.
        if (GameData.isOnBgm)
        {
                        winSound.volume = GameData.bgmValue;
            winSound.Play();
        }
    }
    /// <summary>
    /// 进入下一关
    /// </summary>
    public void OnNextLevel()
    {
        // Advances the shared level index that the delayed load reads; going past totalLevel also
        // calls GameData.LoadChooseLevel.
        GameData.currentLevel++;
        if (GameData.currentLevel > GameData.totalLevel)
        {
            GameData.LoadChooseLevel();
        }
        GameData.InstantiateLoading();
        StartCoroutine(GameData.WaitAndLoadLevel(1));
    }

    /// <summary>
    /// Each star raises the pitch (1, 1.2, 1.6). Stop before Play restarts the clip if the previous
    /// star's sound is still playing.
    /// </summary>
    public void Play1()
    {
        if (GameData.isOnSound)
        {
            
            starSound.pitch = 1;
            starSound.volume = GameData.soundValue;
            starSound.Stop();
            starSound.Play();
        }
    }
    public void Play2()
    {
        if (GameData.isOnSound)
        {
            
            starSound.pitch = 1.2f;
            starSound.volume = GameData.soundValue;
            starSound.Stop();
            starSound.Play();
        }
    }
    public void Play3()
    {
        if (GameData.isOnSound)
        {
            
            starSound.pitch = 1.6f;
            starSound.volume = GameData.soundValue;
            starSound.Stop();
            starSound.Play();
        }
    }

    /// <summary>
    /// Clears GameData's state and reloads the current scene.
    /// </summary>
    private void OnReset()
    {
        GameData.Reset();
        Application.LoadLevel(Application.loadedLevelName);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
