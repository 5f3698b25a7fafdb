/*
 * Tests game rules by feeding scripted commands (click, touch, wait, collide) to Run and then
 * checking component state and the current scene. The cases cover level unlocking from saved
 * grades, where the level loader sends play, the steering dial's turn, limit and spring-back, and
 * a house ad banner.
 */
using System.Diagnostics;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    [Theory]
    [InlineData(-1, false)]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void LevelOpens_OnlyWhenThePreviousLevelHasAStar(int previousGrade, bool open)
    {
        // A grade of -1 leaves the Level4 key unwritten, so the unset case is tested too.
        if (previousGrade >= 0) PlayerPrefs.SetInt("Level4", previousGrade);
        Run("click b_StartGame", "wait 0.1");
        Assert.Equal(open, Get<tk2dUIItem>("Button_5").enabled);
        // The lock icon must show exactly when Button_5 is disabled.
        Assert.Equal(!open, Find("Lock_5").renderer.enabled);
    }

    [Fact]
    public void WaitAndLoadLevel_FirstGoesThroughLoading_LaterPastTheLastGoesToChooseLevel()
    {
        MonoBehaviour host = Get<StartSurfaceControl>("StartSurface");
        GameData.currentLevel = 3;
        host.StartCoroutine(GameData.WaitAndLoadLevel(0));
        Run("wait 0.1");
        // The first load clears firstLoadScene.
        Assert.False(GameData.firstLoadScene);
        Assert.Equal("Level3", Scene);
        GameData.currentLevel = 21;
        Get<GameMain>("GameMain").StartCoroutine(GameData.WaitAndLoadLevel(0));
        Run("wait 0.1");
        Assert.Equal("ChooseLevel", Scene);
    }

    [Fact]
    public void J11_DialTurnsByTheDraggedAngle_SteersTheFrontWheels_AndSpringsBack()
    {
        Begin(true);
        EnterLevel(1);
        PanCtrl pan = Get<PanCtrl>("Pan");
        // A drag by finger 1 from this point must leave the dial at 0.
        Run("touch 1 Began 400 240", "touch 1 Moved 400 300");
        Assert.Equal(0, pan.angle);
        Run("touch 1 Ended 400 300", "touch 0 Began 150 90", "touch 0 Moved 100 140", "wait 0.0167");
        Assert.Equal(90, pan.angle, 2);
        Assert.Equal(-7.5f, Get<Car>("Car").wfl.steerAngle, 2);
        Run("touch 0 Ended 100 140", "wait 1");
        // One second after release the dial is expected at 90 − 50·61/60 ≈ 39.17.
        Assert.Equal(90 - 50 * 61 / 60f, pan.angle, 1);
        Run("wait 1");
        Assert.Equal(0, pan.angle, 0);
    }

    [Fact]
    public void Dial_StopsAt360()
    {
        Begin(true);
        EnterLevel(1);
        PanCtrl pan = Get<PanCtrl>("Pan");
        for (int i = 0; i < 2; i++)
            Run("touch 0 Began 150 40", "touch 0 Moved 50 41", "touch 0 Moved 110 140", "touch 0 Ended 110 140");
        // Two drags should leave the dial at −360 + 50/60 ≈ −359.17 rather than past −360.
        Assert.Equal(-360 + 50 / 60f, pan.angle, 2);
    }

    [Fact]
    public void J20_HouseAd_LoadsItsBanner_AndAClickOpensTheLandingPage()
    {
        EnterLevel(1);
        Run("collide Car Wall");
        UITexture banner = Get<UITexture>("Banner");
        WaitFor(() => banner.mainTexture != null);
        Assert.Equal("housead", banner.transform.root.name);
        Assert.Equal(1, banner.mainTexture.width);
        Run("click Banner");
        // The click is checked through the captured output line naming AdServer.Landing.
        WaitFor(() => output.ToString().Contains("Application.OpenURL " + AdServer.Landing));
    }

    static void WaitFor(System.Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done() && clock.ElapsedMilliseconds < 10000) Run("wait 0.1");
        Assert.True(done());
    }
}
