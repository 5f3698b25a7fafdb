/*
 * Holds static state shared across scenes: sound and music settings, the pause, win and game-over
 * flags, the level clock, medal thresholds and level progress. Scene scripts read and write these
 * fields directly. GameMain copies per-level values in at level start, and Reset clears the round
 * flags. The static helpers load scenes, and WaitAndLoadLevel picks either the loading scene or
 * level select after a delay.
 */
using System.Collections.Generic;

using UnityEngine;
using System.Collections;

public class GameData: MonoBehaviour {
	
    public static bool isOnSound = true, isOnBgm = true,isStop = false, isGameOver = false;
    public static float soundValue = 1.0f, bgmValue = 1.0f;
    public static bool isPC = true;

    /// <summary>
    /// Counts down in seconds in GameMain.Update; GameOverMenu ends the round at 0 or below, and
    /// hits subtract 3.
    /// </summary>
    public static float gameTime = 30f;

    public static int winGold = 20,winGilver = 10,winCopper = 5;

    public static bool isWin = false;
	
	public static int currentLevel = 1;
	public static int totalLevel = 20;
	
	public static bool isDebugVersioin = false;

    public static bool isEnglisgVersion = true;

    public static GameObject loadingPlayerPrefs;

    public static bool firstLoadScene = true;

    /// <summary>
    /// retryCount counts game-over retries; GameOverMenu resets it to 0 at 2.
    /// </summary>
    public static int showadsa = 3;
    public static int retryCount = 0;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Clears only the round flags; gameTime and retryCount are left to the callers.
    /// </summary>
    public static void Reset() {
        isGameOver = false;
        isStop = false;
        isWin = false;
    }

    public static void SetSound(bool isOn) {
        isOnSound = isOn;
        tk2dUIAudioManager.Instance.SetSound(isOn);
    }

    public static IEnumerator WaitAndLoadLevel(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        // The target name is set before the branch, so the loading scene knows which level to
        // open. The first call loads asynchronously. Once currentLevel passes totalLevel, for
        // example 21 of 20, level select loads instead.
        changeScene.changeSceneName = "Level" + currentLevel;
        if (firstLoadScene) {
            Application.LoadLevelAsync("LoadLevelScene");
            firstLoadScene = false;
        }
        else if (currentLevel > totalLevel) {
            Application.LoadLevel("ChooseLevel");
        } else {
            Application.LoadLevel("LoadLevelScene");
        }

    }

    public static IEnumerator Wait(float waitTime) {
        yield return new WaitForSeconds(waitTime);
    }

    public static void InstantiateLoading() {
        Instantiate(loadingPlayerPrefs);
    }

    public static void MoreGames() {
        Debug.Log("MoreGame");   
    }

    public static void Rate() {
        Debug.Log("Rate");
    }

    public static void LoadChooseLevel() {
        Application.LoadLevel("ChooseLevel");
    }

    public static void LoadStartSurface() {
        Application.LoadLevel("StartSurface");
    }
}
