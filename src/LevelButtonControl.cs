/*
 * Sets up one level-select button each time it is enabled. It takes the level number from the
 * button's name and reads the best grade from PlayerPrefs, then lights that many stars. It unlocks
 * the button when the level has been played, when it is level 1, or when the previous level holds
 * a grade above 0. Debug builds read "DebugLevel" grades and unlock every button. A click hides
 * ChooseLevelControl's pages, stores the level in GameData and starts the loading widget and
 * delayed load.
 */
using UnityEngine;
using System;

public class LevelButtonControl : MonoBehaviour
{

    public tk2dUIItem button;
    public tk2dSprite lockLevel;
    public tk2dSprite one;
    public tk2dSprite ten;
    public tk2dSprite star1;
    public tk2dSprite star2;
    public tk2dSprite star3;
    /// <summary>
    /// Stays -1 until OnEnable parses the name.
    /// </summary>
    private int level = -1;
    private int grade = -1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void OnEnable()
    {
        // The characters from index 7 onward must form the number. If they are not digits,
        // Convert.ToInt32 throws a FormatException.
        level = Convert.ToInt32(button.name.Substring(7));
        if (GameData.isDebugVersioin)
        {
            grade = PlayerPrefs.GetInt("DebugLevel" + level.ToString(), -1);
        }
        else
        {
            grade = PlayerPrefs.GetInt("Level" + level.ToString(), -1);
        }
        // A grade of -1 means the level has never been finished.
        switch (grade)
        {
            case -1:
                star1.spriteId = star1.GetSpriteIdByName("DarkStar");
                star2.spriteId = star2.GetSpriteIdByName("DarkStar");
                star3.spriteId = star3.GetSpriteIdByName("DarkStar");
                // This reads the "Level" key in both build types. For example, level 5 opens when
                // Level4 holds 1 to 3; a previous grade of 0 keeps it locked.
                if (level == 1 || (PlayerPrefs.GetInt("Level" + (level - 1).ToString(), -1)) > 0)
                {
                    SetButtonEnable(true);
                }
                else
                {
                    SetButtonEnable(false);
                }
                break;
            case 0:
                SetButtonEnable(true);
                star1.spriteId = star1.GetSpriteIdByName("DarkStar");
                star2.spriteId = star2.GetSpriteIdByName("DarkStar");
                star3.spriteId = star3.GetSpriteIdByName("DarkStar");
                break;
            case 1:
                SetButtonEnable(true);
                star1.spriteId = star1.GetSpriteIdByName("LightStar");
                star2.spriteId = star2.GetSpriteIdByName("DarkStar");
                star3.spriteId = star3.GetSpriteIdByName("DarkStar");
                break;
            case 2:
                SetButtonEnable(true);
                star1.spriteId = star1.GetSpriteIdByName("LightStar");
                star2.spriteId = star2.GetSpriteIdByName("LightStar");
                star3.spriteId = star3.GetSpriteIdByName("DarkStar");
                break;
            case 3:
                SetButtonEnable(true);
                star1.spriteId = star1.GetSpriteIdByName("LightStar");
                star2.spriteId = star2.GetSpriteIdByName("LightStar");
                star3.spriteId = star3.GetSpriteIdByName("LightStar");
                break;
        }
        // The debug unlock runs after the stars are set, so stars still show real grades.
        if (GameData.isDebugVersioin)
        {
            SetButtonEnable(true);
        }
    }
    private void OnDisable()
    {
        button.OnClick -= LoadLevel;
    }
    private void LoadLevel()
    {
        ChooseLevelControl.GetInstance().pagesParent.transform.localScale = Vector3.zero;
        GameData.currentLevel = level;
        GameData.InstantiateLoading();
        StartCoroutine(GameData.WaitAndLoadLevel(2));
    }
    /// <summary>
    /// Enabling also subscribes LoadLevel once, which OnDisable removes. The tens digit shows only for
    /// levels above 9.
    /// </summary>
    private void SetButtonEnable(bool flag)
    {
        if (flag)
        {
            lockLevel.renderer.enabled = false;
            one.renderer.enabled = true;
            if (level > 9)
            {
                ten.renderer.enabled = true;
            }
            // Removing before adding keeps exactly one subscription even when OnEnable runs again.
            button.OnClick -= LoadLevel;
            button.OnClick += LoadLevel;
            button.enabled = true;
        }
        else
        {
            // Only the click is turned off; the lock and digit renderers keep their scene state.
            button.enabled = false;
        }
    }
}
