/*
 * Checks the start screen, settings sliders, help and level paging, level buttons, the first-visit
 * overlay and the loading screen, each test starting on StartSurface from the base constructor.
 * Input goes through commands such as click, mouse x y, mousedown, mouseup, key and wait. Scene
 * changes and calls like Application.Quit are read back from captured console output.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void J1_StartScreen_ReadsVolumes_AnimatesButtons_AndOpensEachScene()
    {
        // The prefs are written before Begin restarts the host, so the start screen reads them at
        // startup: sound 0.4 into GameData and 0.3 into the main camera's music volume.
        PlayerPrefs.SetFloat("SoundValue", 0.4f);
        PlayerPrefs.SetFloat("BgmValue", 0.3f);
        Begin(false);
        Assert.Equal(0.4f, GameData.soundValue);
        Assert.Equal(0.3f, Camera.main.audio.volume);
        // The buttons grow in: b_Help starts near zero height and reaches 1 by 1.6 s, while
        // b_StartGame swells past 1.05 at 1 s.
        Assert.True(Find("b_Help").transform.localScale.y < 0.05f);
        Run("wait 1");
        Assert.True(Find("b_StartGame").transform.localScale.x > 1.05f);
        Run("wait 0.6");
        Assert.Equal(1, Find("b_Help").transform.localScale.y, 3);
        // Only the MoreGame output line is checked; the scene does not change.
        Run("click b_MoreGame");
        Assert.Contains("MoreGame", output.ToString());
        Run("click b_Help");
        Assert.Equal("Help", Scene);
        Run("click b_Goback", "click b_Setting");
        Assert.Equal("Setting", Scene);
        Run("click b_Goback", "click b_StartGame", "wait 0.1");
        Assert.Equal("ChooseLevel", Scene);
    }

    [Fact]
    public void AndroidEscape_QuitsTheStartScreen_AndLeavesTheMenusForIt()
    {
        // Escape does nothing after a non-Android start. After Begin(true) it quits from
        // StartSurface and returns to StartSurface from Setting, Help and ChooseLevel.
        Run("key Escape", "keyup Escape");
        Assert.DoesNotContain("Application.Quit", output.ToString());
        Begin(true);
        Run("key Escape", "keyup Escape");
        Assert.Contains("Application.Quit", output.ToString());
        foreach (string menu in new[] { "b_Setting", "b_Help", "b_StartGame" })
        {
            Run("click " + menu, "wait 0.1", "key Escape", "keyup Escape");
            Assert.Equal("StartSurface", Scene);
        }
    }

    [Fact]
    public void J2_OpenBox_PlaysOpen_AndShowsTextAndPictureAfterHalfTheTime()
    {
        // OpenBox(2) returns its duration and plays Open. The text appears between 0.9 and 1.1 s,
        // half of 2, and the picture is full size by 3.1 s.
        StartSurfaceButtonControl box = Get<StartSurfaceButtonControl>("Box");
        Run("wait 0.1");
        Assert.Equal(0, box.t_txt.transform.localScale.x);
        Assert.Equal(2, box.OpenBox(2));
        Assert.Equal("Open", box.animator.playingClip);
        Run("wait 0.9");
        Assert.Equal(0, box.t_txt.transform.localScale.x);
        Run("wait 0.2");
        Assert.Equal(1, box.t_txt.transform.localScale.x);
        Run("wait 2");
        Assert.Equal(1, box.t_Pic.transform.localScale.x, 3);
    }

    [Fact]
    public void J3_Sliders_MoveDotAndStrip_SetVolumesLive_AndSaveOnRelease()
    {
        // The presses at 200,240 and 400,160 hit neither slider, so both dots stay at 1.
        Run("click b_Setting", "wait 0.1");
        Assert.Equal(1, Find("soundDot").transform.localPosition.x);
        Run("mouse 200 240", "mousedown", "mouse 350 240", "mouseup", "mouse 400 160", "mousedown", "mouse 350 160", "mouseup");
        Assert.Equal(1, Find("soundDot").transform.localPosition.x);
        Assert.Equal(1, Find("BgmDot").transform.localPosition.x);
        // Dragging the sound dot from x 400 to 350 puts it at -0.5, shortens its strip to 66.25
        // and sets volume 0.25 at once. PlayerPrefs only gets the value on mouseup. The asserted
        // pairs fit volume = (x + 1) / 2.
        Run("mouse 400 240", "mousedown", "mouse 350 240");
        Assert.Equal(-0.5f, Find("soundDot").transform.localPosition.x, 3);
        Assert.Equal(66.25f, Get<tk2dTiledSprite>("soundStrip").dimensions.x, 2);
        Assert.Equal(0.25f, GameData.soundValue, 3);
        Assert.Equal(-1, PlayerPrefs.GetFloat("SoundValue", -1));
        Run("mouseup");
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("SoundValue", -1), 3);
        // Dragging the music dot to 300 pins it at -1, giving volume 0, which is saved on release.
        Run("mouse 400 210", "mousedown", "mouse 300 210");
        Assert.Equal(0, Camera.main.audio.volume);
        Assert.Equal(-1, Find("BgmDot").transform.localPosition.x, 3);
        Run("mouseup", "click b_Goback");
        Assert.Equal(0, PlayerPrefs.GetFloat("BgmValue", -1));
        Assert.Equal("StartSurface", Scene);
    }

    [Fact]
    public void J4_HelpPages_FlickTurnsOnePage_ClampsAtTheEnd_SlowDragSnaps()
    {
        Run("click b_Help", "wait 0.1");
        // A 100-pixel flick turns one page of 3.5 units and updates the page dots and titles.
        // Further flicks stop at -7. A 250-pixel drag held for 0.5 s is no flick and snaps back to
        // -3.5.
        string[] flick = { "mouse 400 240", "mousedown", "mouse 300 240", "mouseup", "wait 0.3" };
        Run(flick);
        Assert.Equal(-3.5f, Find("Pages").transform.position.x, 3);
        Assert.Equal(1, Get<tk2dSprite>("Dot2").spriteId);
        Assert.Equal(0, Get<tk2dSprite>("Dot1").spriteId);
        Assert.True(Find("Title2").renderer.enabled && !Find("Title1").renderer.enabled);
        Run(flick);
        Run(flick);
        Assert.Equal(-7, Find("Pages").transform.position.x, 3);
        Run("mouse 400 240", "mousedown", "mouse 650 240", "wait 0.5", "mouseup");
        Assert.Equal(-3.5f, Find("Pages").transform.position.x, 3);
        Run("click b_Goback");
        Assert.Equal("StartSurface", Scene);
    }

    [Fact]
    public void J5_LevelPages_FlickMovesThree_ClampsAtZero_SlowDragSnaps()
    {
        // The centred page is scaled 1.2 and the others 1. A left flick jumps three pages (Page4
        // to x 0), two right flicks stop at Page1, and a slow 350-pixel drag lands on Page2.
        Run("click b_StartGame", "wait 0.5");
        Assert.Equal(1.2f, Find("Page1").transform.localScale.x);
        Run("mouse 400 240", "mousedown", "mouse 300 240", "mouseup", "wait 0.5");
        Assert.Equal(0, Find("Page4").transform.position.x, 3);
        Assert.Equal(1.2f, Find("Page4").transform.localScale.x);
        Assert.Equal(1, Find("Page1").transform.localScale.x);
        Run("mouse 300 240", "mousedown", "mouse 400 240", "mouseup", "wait 0.5");
        Run("mouse 300 240", "mousedown", "mouse 400 240", "mouseup", "wait 0.5");
        Assert.Equal(0, Find("Page1").transform.position.x, 3);
        Run("mouse 400 240", "mousedown", "mouse 50 240", "wait 0.5", "mouseup", "wait 0.5");
        Assert.Equal(0, Find("Page2").transform.position.x, 3);
        Run("click b_Goback");
        Assert.Equal("StartSurface", Scene);
    }

    [Fact]
    public void J6_LevelButtons_ShowStarsAndLocks_LockedIgnoresClicks_OpenOneLoads()
    {
        // Level1 holds 2 stars, so Star2_1 is lit and Star3_1 is not. A saved Level2 unlocks
        // Button_2, while Button_3 stays locked and ignores clicks.
        PlayerPrefs.SetInt("Level1", 2);
        PlayerPrefs.SetInt("Level2", 0);
        Run("click b_StartGame", "wait 0.1");
        Assert.Equal(1, Get<tk2dSprite>("Star2_1").spriteId);
        Assert.Equal(0, Get<tk2dSprite>("Star3_1").spriteId);
        Assert.True(Find("Lock_3").renderer.enabled);
        Assert.False(Find("Lock_2").renderer.enabled);
        Run("click Button_3", "wait 2.5");
        Assert.Equal("ChooseLevel", Scene);
        // Button_2 hides Pages, shows LoadingOverlay and loads Level2 through LoadLevelScene
        // between 1.9 and 2.1 s.
        Run("click Button_2");
        Assert.Equal(Vector3.zero, Find("Pages").transform.localScale);
        Assert.True(Exists("LoadingOverlay(Clone)"));
        Run("wait 1.9");
        Assert.Equal("ChooseLevel", Scene);
        Run("wait 0.2");
        Assert.Equal("Level2", Scene);
        Assert.Contains("[scene LoadLevelScene]", output.ToString());
        // With isDebugVersioin set, no second loading overlay appears. The static flag is reset in
        // finally so later tests are unaffected.
        GameData.isDebugVersioin = true;
        try
        {
            Begin(false);
            Run("click b_StartGame", "click Button_1");
            Assert.False(Exists("LoadingOverlay(Clone)#2"));
        }
        finally { GameData.isDebugVersioin = false; }
    }

    [Fact]
    public void J7_FirstVisitOverlay_TwoClicksRemoveIt_AndItDoesNotComeBack()
    {
        // The first OverlayButton click swaps Widget1 for Widget2 with text OK. The second removes
        // the overlay, and it stays gone on a later visit.
        Run("click b_StartGame", "wait 0.1", "click OverlayButton");
        Assert.Equal(1, Find("Widget2").transform.localScale.x);
        Assert.Equal(0, Find("Widget1").transform.localScale.x);
        Assert.Equal("OK", Get<tk2dTextMesh>("OverlayText").text);
        Run("click OverlayButton");
        Assert.False(Exists("Overlay"));
        Run("click b_Goback", "click b_StartGame", "wait 0.1");
        Assert.False(Exists("Overlay"));
    }

    [Fact]
    public void J8_LoadingScreen_ShowsProgress_SpinsAndEndsInTheLevel()
    {
        tk2dTextMesh progress = null;
        // ProgressText exists only while LoadLevelScene is loaded, so the handler grabs it on
        // load. The handler is removed in finally because LevelLoaded is static.
        System.Action<string> grab = name => { if (name == "LoadLevelScene") progress = Get<tk2dTextMesh>("ProgressText"); };
        Player.LevelLoaded += grab;
        try
        {
            Run("click b_StartGame", "click Button_1", "wait 1");
            Assert.Equal("Dot", Get<tk2dSpriteAnimator>("LoadingOverlay(Clone)").playingClip);
            Assert.NotEqual(0, Find("LoadingStripe").transform.localRotation.eulerAngles.z);
            Run("wait 1.1");
        }
        finally { Player.LevelLoaded -= grab; }
        Assert.Equal("0", progress.text);
        Assert.Equal("Level1", Scene);
    }
}
