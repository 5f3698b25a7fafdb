/*
 * Shows the game-over panel once per scene, either when another script sets GameData.isGameOver or
 * when the shared clock runs out. Showing it pauses play and scales the panel in. Retry clears the
 * round flags and reloads the level, but every second retry goes through the loading scene and
 * resets the counter. The scene buttons are bound on enable and unbound on disable, while retry is
 * bound once in Start.
 */
using UnityEngine;


public class GameOverMenu : MonoBehaviour {
    public tk2dUIItem chooseButton, retryButton, backButton;
    public tk2dSprite textSprit;
    public bool isOn = false;

    public AudioSource gameOverSound;

    void OnEnable() {
        backButton.OnClick += GameData.LoadStartSurface;
        chooseButton.OnClick += GameData.LoadChooseLevel;
    }

    void OnDisable() {
        backButton.OnClick -= GameData.LoadStartSurface;
        chooseButton.OnClick -= GameData.LoadChooseLevel;
    }

    void Start() {
        transform.localScale = new Vector3(0, 0, 1);

        retryButton.OnClick += OnReset;

    }

    void OnReset() {
        GameData.Reset();
        GameData.retryCount += 1;
        // Example: the first retry sets the count to 1, sets "dshowad" and reloads the current
        // scene; the second sets it to 2, resets it to 0 and opens LoadLevelScene.
        if (GameData.retryCount >= 2) {
            GameData.retryCount = 0;
            Application.LoadLevel("LoadLevelScene");
        }
        else {
            //广告
            PlayerPrefs.SetInt("dshowad", 1);
            Application.LoadLevel(Application.loadedLevelName);
        }
       
    }


    void Update() {
        // isOn limits this to one showing, even though both checks stay true on later frames.
        if (GameData.isGameOver && !isOn) {
            Show();
            isOn = true;
            if (GameData.isOnBgm) {
                 // A half-second tween acts as a timer whose oncomplete plays the sound, and only
                 // when music is on.
                 iTween.MoveTo(gameObject, iTween.Hash("name", "playGameOverSound", "time", 0.5, "oncomplete", "PlayGameOverSound"));
            }
        }

        if (GameData.gameTime <= 0 && !isOn) {
            Show();
            isOn = true;
            // A timeout also sets the shared game-over flag, so GameMain stops the background
            // music.
            GameData.isGameOver = true;
            if (GameData.isOnBgm) {
                iTween.MoveTo(gameObject, iTween.Hash("name", "playGameOverSound", "time", 0.5, "oncomplete", "PlayGameOverSound"));
            }
        }
    }

    public void PlayGameOverSound() {
        gameOverSound.volume = GameData.bgmValue;
        gameOverSound.loop = false;
        gameOverSound.Play();
    }

    public void Show() {
        Instantiate(Resources.Load("housead"));
        // Scale restarts at 0 on x and y so the ease-out-back tween grows the panel from nothing.
        transform.localScale = new Vector3(0, 0, 1);
        GameData.isStop = true;
        iTween.ScaleTo(gameObject, iTween.Hash("name", "gameovermenu", "time", 0.5, "x", 1, "y", 1, "EaseType", "easeOutBack"));
    }

    public void Hide() {
        iTween.StopByName("gameovermenu");
        transform.localScale = new Vector3(0, 0, 1);
        GameData.isStop = false;
    }
}
