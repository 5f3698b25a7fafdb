/*
 * Drives level 1 through text commands and checks car controls, cameras, belt loading, unloading,
 * win and loss rules, pause, time-out, grading and level-dependent goods. Each test starts inside
 * Level1 from the constructor. Deliver loads ten goods, addressed afterwards as Good#1 to Good#10.
 * A test then decides for each good whether it enters UnloadArea before touching Floor.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    public LevelTests() { EnterLevel(1); }

    static Car Car { get { return Get<Car>("Car"); } }

    /// <summary>Belt delivery: each piece leaving the belt becomes "Good" and the next one comes.</summary>
    static void Deliver(int count)
    {
        // The belt starts only about a second after the car enters LoadArea (J12 sees no
        // BeltCamera at 0.9 s), so 1.1 s passes before the first piece. Box is the level-1 piece.
        Run("enter Car LoadArea", "wait 1.1");
        for (int i = 0; i < count; i++) Run("part Box Belt");
    }

    [Fact]
    public void J9_GasDrivesFrontWheels_BrakeLightsBothLamps_TimerCountsDown()
    {
        // The idle engine pitch is read after a second, before gas raises it.
        Run("wait 1");
        float idle = Car.motoSound.pitch;
        // Gas drives only the front wheels at torque 10, and the right arrow steers them to 30
        // while lighting only the right lamp.
        Run("key RightArrow", "press Gas", "wait 0.5");
        Assert.Equal(10, Car.wfl.motorTorque);
        Assert.Equal(10, Car.wfr.motorTorque);
        Assert.Equal(0, Car.wbl.motorTorque);
        Assert.Equal(30, Car.wfl.steerAngle);
        Assert.True(Car.rightLight.enabled && !Car.leftLight.enabled);
        Assert.True(Car.motoSound.isPlaying && Car.motoSound.pitch > idle);
        // Gear switches to reverse, so the same gas press now gives -10.
        Run("keyup RightArrow", "release Gas", "click Gear", "press Gas");
        Assert.Equal(-10, Car.wfl.motorTorque);
        // Holding Brake lights both lamps and sets rear brake torque 50. On release the torque
        // falls back to 5 and the lamps go off.
        Run("release Gas", "press Brake", "wait 0.1");
        Assert.True(Car.leftLight.enabled && Car.rightLight.enabled);
        Assert.Equal(50, Car.wbr.brakeTorque);
        Run("release Brake", "wait 0.1");
        Assert.False(Car.leftLight.enabled);
        Assert.Equal(5, Car.wbr.brakeTorque);
        // About 1.7 s of play has passed, so 60 - 1.7 = 58.3 shows as 58s; the display drops the
        // fraction.
        Assert.Equal("Time:58s", Get<tk2dTextMesh>("TimeText").text);
        Assert.Equal(0.45f, Find("WheelFL").transform.position.y, 3);
        // Two more seconds without gas let the engine sound stop.
        Run("wait 2");
        Assert.False(Car.motoSound.isPlaying);
    }

    [Fact]
    public void J10_ViewToggleSwapsCameras_FollowCameraStaysNearGodPoint()
    {
        // View switches to the car's first-person camera, and a second click switches back.
        Run("click View");
        Assert.False(Find("FollowCamera").activeInHierarchy);
        Assert.True(Car.fistCamera.enabled);
        Run("click View");
        Assert.True(Find("FollowCamera").activeInHierarchy && !Car.fistCamera.enabled);
        // With the car at x 20 and height 0.6, the follow camera settles at x 15 and y 4.6, which
        // is 5 behind and 4 above the car. Its forward vector points at the car.
        Car.transform.position = new Vector3(20, 0.6f, 0);
        Run("wait 0.1");
        Transform follow = Find("FollowCamera").transform;
        Assert.Equal(15, follow.position.x, 3);
        Assert.Equal(4.6f, follow.position.y, 3);
        Assert.Equal(1.6666f, follow.camera.aspect);
        Vector3 look = follow.rotation * Vector3.forward, toCar = (Car.transform.position - follow.position).normalized;
        Assert.Equal(toCar.x, look.x, 3);
    }

    [Fact]
    public void J12_CarInLoadArea_StartsBelt_FeedsGoods_ThenGivesTheViewBack()
    {
        // The belt camera replaces the follow camera between 0.9 and 1.1 s after entering
        // LoadArea, and exactly one Box is then on the belt.
        Run("enter Car LoadArea", "wait 0.9");
        Assert.False(Find("BeltCamera").activeInHierarchy);
        Run("wait 0.2");
        Assert.True(Find("BeltCamera").activeInHierarchy);
        Assert.False(Find("FollowCamera").activeInHierarchy);
        Assert.Single(Player.Objects, g => g.name == "Box");
        // Ten deliveries turn every Box into Good. After the tenth, no Box remains and the follow
        // camera returns.
        for (int i = 0; i < 10; i++) Run("part Box Belt");
        Assert.Equal(10, Player.Objects.Count(g => g.name == "Good"));
        Assert.False(Exists("Box"));
        Assert.False(Find("BeltCamera").activeInHierarchy);
        Assert.True(Find("FollowCamera").activeInHierarchy);
        // The car touching the belt ends the game.
        Run("collide Car Belt");
        Assert.True(GameData.isGameOver);
    }

    [Fact]
    public void J13_UnloadButton_TipsTheCarriage_AndIsOffWhileItMoves()
    {
        // The first click disables Unload while the carriage moves, so the second click is
        // ignored. Otherwise the carriage would turn back and isUp would be false.
        Run("click Unload");
        Assert.False(Get<tk2dButton>("Unload").enabled);
        Run("click Unload", "wait 1.2");
        Assert.True(UnloadControl.GetInstance().isUp);
        Assert.True(Get<tk2dButton>("Unload").enabled);
        // Raised state: carrier at 65 degrees, tailgate at 60 or more, support stretched to 2 on
        // z. The next click lowers everything again.
        Assert.Equal(65, Find("Carrier").transform.localRotation.eulerAngles.z, 1);
        Assert.True(Find("Tailgate").transform.localRotation.eulerAngles.z >= 60);
        Assert.Equal(2, Find("Support1_1").transform.localScale.z, 3);
        Run("click Unload", "wait 1.2");
        Assert.Equal(0, Find("Carrier").transform.localRotation.eulerAngles.z, 1);
        Assert.True(Find("Tailgate").transform.localRotation.eulerAngles.z < 60);
    }

    [Theory]
    [InlineData(5, false)]
    [InlineData(6, true)]
    public void J14_TenDroppedWin_UnlessMoreThanFiveLandOutside(int outside, bool lost)
    {
        // With outside = 5, goods 6 to 10 enter UnloadArea and goods 1 to 5 hit Floor outside it.
        // Five outside still wins, with WinMenu parented to tk2dUIManager. Six outside (only goods
        // 7 to 10 inside) is a loss.
        Deliver(10);
        for (int i = 1; i <= 10; i++)
        {
            if (i > outside) Run("enter Good#" + i + " UnloadArea");
            Run("collide Good#" + i + " Floor");
        }
        Assert.Equal(lost, GameData.isGameOver);
        Assert.Equal(!lost, Exists("WinMenu(Clone)"));
        if (!lost) Assert.Equal(Find("tk2dUIManager").transform, Find("WinMenu(Clone)").transform.parent);
    }

    [Theory]
    [InlineData(350, true)]
    [InlineData(30, false)]
    public void J15_ParkingInBothCubesOverASecond_LinedUp_Wins(float yaw, bool wins)
    {
        // Yaw 350 counts as lined up and yaw 30 does not. Both cubes must be held between 0.7 and
        // 1.2 s before isWin turns true.
        Car.transform.rotation = Quaternion.Euler(0, yaw, 0);
        Run("enter Car StopCube1", "enter Car StopCube2", "wait 0.7");
        Assert.False(GameData.isWin);
        Run("wait 0.5");
        Assert.Equal(wins, GameData.isWin);
        Assert.Equal(wins, Exists("WinMenu(Clone)"));
    }

    [Fact]
    public void J16_FixedObstacleEndsTheGame_MovableOneCostsThreeSecondsOnce()
    {
        // Car and Carrier both hit the movable cone, yet the expected time subtracts the
        // three-second penalty only once, plus 2/60.
        float before = GameData.gameTime;
        Run("collide Car Cone", "collide Carrier Cone");
        Assert.Equal(before - 3 - 2 / 60f, GameData.gameTime, 3);
        Assert.False(GameData.isGameOver);
        // Wall is fixed: any part hitting it ends the game, plays the wall's hit sound and writes
        // Handheld.Vibrate to the captured output.
        Run("collide Carrier Wall");
        Assert.True(GameData.isGameOver);
        Assert.True(Get<JingtaiBody>("Wall").hitSound.isPlaying);
        Assert.Contains("Handheld.Vibrate", output.ToString());
    }

    [Fact]
    public void J17_Pause_FreezesTimerAndBodies_ContinueGivesVelocitiesBack()
    {
        // This velocity must come back after Continue. While paused, bodies are kinematic with
        // zero velocity.
        Car.rigidbody.velocity = new Vector3(1, 0, 2);
        Run("click Pause", "wait 1");
        Assert.True(Find("StopMenu").activeInHierarchy);
        // Only about a second has passed; a running timer would already show 58s, so 59s means it
        // stopped at the pause.
        Assert.Equal("Time:59s", Get<tk2dTextMesh>("TimeText").text);
        Assert.True(Car.rigidbody.isKinematic);
        Assert.Equal(Vector3.zero, Car.rigidbody.velocity);
        Run("click StopContinue", "wait 0.1");
        Assert.False(Find("StopMenu").activeInHierarchy);
        Assert.Equal(new Vector3(1, 0, 2), Car.rigidbody.velocity);
        // Retry reloads Level1 and clears isStop, and Choose goes to ChooseLevel.
        Run("click Pause", "click StopRetry");
        Assert.Equal("Level1", Scene);
        Assert.False(GameData.isStop);
        Run("click Pause", "click StopChoose");
        Assert.Equal("ChooseLevel", Scene);
    }

    [Fact]
    public void J18_TimeUp_ShowsMenu_StopsMusic_PlaysSoundLater_ShowsHouseAd()
    {
        // At 59.5 s the game-over menu is still scaled to zero. By 60.1 s the game is over, the
        // music is off and the house ad is shown. The game-over sound and the full-size menu come
        // about 0.6 s later.
        Run("wait 59.5");
        Assert.Equal(0, Find("GameOverMenu").transform.localScale.x);
        Run("wait 0.6");
        Assert.True(GameData.isGameOver);
        Assert.False(Get<AudioSource>("GameMain").isPlaying);
        Assert.False(Get<GameOverMenu>("GameOverMenu").gameOverSound.isPlaying);
        Assert.True(Exists("housead"));
        Run("wait 0.6");
        Assert.Equal(1, Find("GameOverMenu").transform.localScale.x, 3);
        Assert.True(Get<GameOverMenu>("GameOverMenu").gameOverSound.isPlaying);
        Run("click OverBack");
        Assert.Equal("StartSurface", Scene);
    }

    [Fact]
    public void GameOverRetry_ReloadsTheLevel_AndEverySecondGoesThroughLoading()
    {
        Run("collide Car Wall", "click OverRetry");
        Assert.Equal(1, GameData.retryCount);
        Assert.DoesNotContain("[scene LoadLevelScene]\n[scene Level1]\n[scene Level1]", output.ToString().Replace("\r", ""));
        // The second retry resets retryCount to 0 and loads Level1 through LoadLevelScene.
        Run("collide Car Wall", "click OverRetry", "wait 0.1");
        Assert.Equal(0, GameData.retryCount);
        // Only lines starting with [scene are kept, so other console output between loads cannot
        // break the EndsWith check.
        Assert.EndsWith("[scene Level1]\n[scene LoadLevelScene]\n[scene Level1]", string.Join("\n", output.ToString().Replace("\r", "").Split('\n').Where(l => l.StartsWith("[scene"))));
        Run("collide Car Wall", "click OverChoose");
        Assert.Equal("ChooseLevel", Scene);
    }

    [Theory]
    [InlineData(10, 3)]
    [InlineData(8, 2)]
    [InlineData(6, 1)]
    [InlineData(5, 0)]
    public void WinGrade_FollowsTheLevelThresholds(int inside, int grade)
    {
        // Goods 1 to inside enter UnloadArea before hitting Floor. The grade saved under Level1 is
        // 3 for 10 inside, 2 for 8, 1 for 6 and 0 for 5.
        Deliver(10);
        for (int i = 1; i <= 10; i++)
        {
            if (i <= inside) Run("enter Good#" + i + " UnloadArea");
            Run("collide Good#" + i + " Floor");
        }
        Run("wait 0.1");
        Assert.Equal(grade, PlayerPrefs.GetInt("Level1", -1));
    }

    [Fact]
    public void J19_WinMenu_RevealsStarsThenButtons_SavesOnlyABetterGrade_NextLoadsTheNextLevel()
    {
        // With 3 already stored and all ten goods inside, the stored grade stays 3 after the win.
        PlayerPrefs.SetInt("Level1", 3);
        Deliver(10);
        for (int i = 1; i <= 10; i++) Run("enter Good#" + i + " UnloadArea", "collide Good#" + i + " Floor");
        AudioSource star = Get<AudioSource>("StarSound");
        // The star sound starts at pitch 1 by 0.9 s and reaches 1.6 by 2.5 s. WinNext grows to
        // full size with the win sound by 3.7 s.
        Run("wait 0.9");
        Assert.True(star.isPlaying);
        Assert.Equal(1, star.pitch);
        Assert.Equal(0, Find("WinNext").transform.localScale.x);
        Run("wait 1.6");
        Assert.Equal(1.6f, star.pitch);
        Run("wait 1.2");
        Assert.Equal(1, Find("WinNext").transform.localScale.x, 3);
        Assert.True(Get<AudioSource>("WinSound").isPlaying);
        Run("click WinNext", "wait 1.1");
        Assert.Equal("Level2", Scene);
        Assert.Equal(3, PlayerPrefs.GetInt("Level1", -1));
        // Parking wins in Level2 save grade 0 there. WinRetry stays in Level2, and WinChoose goes
        // to ChooseLevel.
        Run("enter Car StopCube1", "enter Car StopCube2", "wait 1.2", "click WinRetry");
        Assert.Equal(0, PlayerPrefs.GetInt("Level2", -1));
        Assert.Equal("Level2", Scene);
        Run("enter Car StopCube1", "enter Car StopCube2", "wait 1.2", "click WinChoose");
        Assert.Equal("ChooseLevel", Scene);
    }

    [Fact]
    public void J21_J22_ArrowBlinksEveryFiveFrames_AndTracksItsVisibility()
    {
        Renderer arrow = Find("Arrow").renderer;
        CameraViewTest view = Get<CameraViewTest>("Arrow");
        string seen = "";
        // Twenty steps of about one 60 Hz frame each. The blink pattern must show runs of exactly
        // five 0s, five 1s and five 0s between any leading and trailing 1s.
        for (int i = 0; i < 20; i++) { Run("wait 0.0167"); seen += arrow.enabled ? "1" : "0"; }
        Assert.Matches("^1*0{5}1{5}0{5}1*$", seen);
        Assert.Equal(arrow.enabled, view.isRendering);
        // isRendering follows the OnBecameInvisible and OnBecameVisible messages sent to the
        // arrow.
        Find("Arrow").SendMessage("OnBecameInvisible");
        Assert.False(view.isRendering);
        Find("Arrow").SendMessage("OnBecameVisible");
        Assert.True(view.isRendering);
    }

    [Fact]
    public void J23_SetSound_SwitchesTheUiAudio()
    {
        // SetSound updates both GameData.isOnSound and the tk2d UI audio manager.
        GameData.SetSound(false);
        Assert.False(GameData.isOnSound);
        Assert.False(tk2dUIAudioManager.Instance.soundOn);
        GameData.SetSound(true);
        Assert.True(tk2dUIAudioManager.Instance.soundOn);
    }

    [Theory]
    [InlineData(1, "Box")]
    [InlineData(6, "Stone")]
    [InlineData(11, "Bag")]
    [InlineData(16, "Pipe")]
    public void BeltGoods_FollowTheLevel(int level, string kind)
    {
        // StopBack leaves level 1 before Begin restarts from the start screen, so EnterLevel can
        // unlock and open another level. The goods are Box at level 1, Stone at 6, Bag at 11 and
        // Pipe at 16.
        Run("click StopBack");
        Begin(false);
        EnterLevel(level);
        Run("enter Car LoadArea", "wait 1.1");
        Assert.True(Exists(kind));
    }
}
