/*
 * Plays the game end to end. Each test builds scene 0 through Start or TestWorld.Load, lets
 * simulated time pass with Seconds, Frames or WaitFor, and drives the game with Program.Run text
 * commands (tap, drag, key, gui, menu, slide, wait) or with Input and Program.Drag directly.
 * Results are read back from objects found by path, from PlayerPrefs, and from the log lines
 * TestWorld records, where the sdk and vibrator calls appear. Start's prefs action runs inside the
 * builder before Scenes.BuildGame, so saved values are set before the scene is built.
 */
using System;
using GameLogic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game from its start, through scene 0 as the host builds it and the host's typed commands.
public class GameFlowTests
{
    static void Start(Action prefs = null)
    {
        TestWorld.Load(() =>
        {
            if (prefs != null)
            {
                prefs();
            }
            Scenes.BuildGame();
        });
        TestWorld.Seconds(0.5f);
    }

    // Level 1 is Level_1 (its column of three targets), Level_6 having been picked already.
    static void StartOnLevelOne()
    {
        Start(() => PlayerPrefs.SetString("key_PickedLvList_Dif_1", "6,"));
        Program.Run("tap Canvas/MenuUI/StartBtn");
    }

    // Flicks the ball off the board sideways until the balls run out.
    static void LoseBalls(int balls)
    {
        for (int i = 0; i < balls; i++)
        {
            Program.Run("drag 540 700 200 700");
            TestWorld.Seconds(1f);
        }
    }

    static string Text(string path)
    {
        // Throws a NullReferenceException when nothing is found at the path or the object has no
        // Text.
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    [Fact]
    public void StartOpensMenuWithFirstLevelAndBannerAndEscapeExits()
    {
        Start(() => PlayerPrefs.SetString("key_PickedLvList_Dif_1", "6,"));
        // Application's default is -1, so this 60 was set during startup.
        Assert.Equal(60, Application.targetFrameRate);
        Assert.NotNull(GameObject.Find("Canvas/MenuUI/StartBtn"));
        Assert.Equal(3, LevelManager.Instance.LevelTargets.Count); // Level_1; the preloaded next level is an asset, never woken
        Assert.Equal(new Vector3(0, 0.5f, -8), ControlPlayer.Instance.transform.position);
        Assert.Contains("Log: [sdk] openBannerADBottom()", TestWorld.Log);
        LevelManager.Instance.CurLevel = 2;
        LevelManager.Instance.LoadLevel();
        Assert.DoesNotContain(TestWorld.Log, line => line.Contains("Preload Error"));
        Assert.NotNull(GameObject.Find("Level_2/BounceWall"));
        Program.Run("key Escape");
        Assert.Contains("Log: [sdk] exit()", TestWorld.Log);
        // Application.Quit as defined here only sets this flag.
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void MenuStartMovesCameraNearAndShowsLevelLivesAndTakesADrag()
    {
        Start();
        Program.Run("tap Canvas/MenuUI/StartBtn");
        Assert.Equal(FightCamera.Instance.NearPosition, Camera.main.transform.position);
        Assert.Null(GameObject.Find("Canvas/MenuUI"));
        Assert.Equal("1", Text("Canvas/GameUI/Txt_CurLv"));
        Assert.Equal("2", Text("Canvas/GameUI/NextLv/Txt_NextLv"));
        // The ball's TextMesh shows the balls left, five at the start of a level.
        Assert.Equal("5", ControlPlayer.Instance.GetComponentInChildren<TextMesh>().text);
        // A touch that only begins, with no move, places the startPoint marker one frame later;
        // the drag below removes it.
        Input.SetTouch(TouchPhase.Began, new Vector2(540, 700));
        TestWorld.Frames(1);
        Assert.NotNull(GameObject.Find("startPoint"));
        Program.Drag(new Vector2(540, 700), new Vector2(540, 400));
        Rigidbody ball = ControlPlayer.Instance.GetComponent<Rigidbody>();
        // Dragging up the screen, with y going from 700 to 400, sends the ball toward positive z.
        Assert.True(ball.velocity.z > 1f);
        Assert.Null(GameObject.Find("startPoint"));
        // While the ball rolls its drag is 0.1; four seconds later it is back to 1.
        Assert.Equal(0.1f, ball.drag);
        TestWorld.Frames(2);
        Transform model = GameObject.Find("Player/Model").transform;
        Assert.NotEqual(Quaternion.identity, model.rotation);
        // Rolling forward turns about the world's x axis, whichever way the model faces.
        model.rotation = Quaternion.Euler(0, 90, 0);
        TestWorld.Frames(1);
        // A turn about world x leaves the x axis where it is, so a model facing +x still faces +x
        // after a frame of rolling, within 1e-3.
        Assert.True(Vector3.Distance(Vector3.right, model.rotation * Vector3.forward) < 1e-3f);
        TestWorld.Seconds(4f);
        Assert.Equal(1f, ball.drag);
    }

    [Fact]
    public void VibrationToggleIsSavedAndGatesTheVibrator()
    {
        Start(() => PlayerPrefs.SetString("key_PickedLvList_Dif_1", "6,"));
        Program.Run("tap Canvas/MenuUI/Tog_Vibrate");
        // key_VibatorState is read with a default of 1, so 0 means the tap saved the off state.
        Assert.Equal(0, PlayerPrefs.GetInt("key_VibatorState", 1));
        Program.Run("tap Canvas/MenuUI/StartBtn");
        Assert.False(GameObject.Find("Canvas/GameUI/Tog_Vibrate").GetComponent<Toggle>().isOn);
        Program.Run("drag 540 700 540 400"); // the ball hits Level_1's targets
        // No shock is logged while vibration is off, even though the ball hits targets.
        Assert.Equal(0, TestWorld.Count("StartShock"));
        Program.Run("wait 3");
        Program.Run("tap Canvas/GameUI/Tog_Vibrate");
        Assert.Equal(1, PlayerPrefs.GetInt("key_VibatorState", 1));
        Program.Run("drag 540 700 540 400"); // and Level_2's first target
        // 137 and 50 are the amplitude and milliseconds the vibrator screen shows by default, so
        // the logged call reads StartShock(milliseconds, amplitude).
        Assert.Equal(1, TestWorld.Count("[vibrator] StartShock(50, 137)"));
    }

    [Fact]
    public void FixedTargetMovedByAnythingCountsAsHit()
    {
        StartOnLevelOne();
        LevelTarget last = LevelManager.Instance.LevelTargets[2];
        // Moving the target by hand, not with the ball, is enough for it to count as hit by the
        // player two frames later.
        last.transform.position += Vector3.right;
        TestWorld.Frames(2);
        Assert.True(last.HitReasonIsPlayer);
    }

    [Fact]
    public void ShadowMapMakesLightCameraTextureAndWorldToShadow()
    {
        Start();
        Camera light = Camera.main.GetComponent<SimpleShadowMap>()._lightCamera;
        Assert.NotNull(light.targetTexture);
        Assert.Same(light.targetTexture, Shader.GetGlobalTexture("_ShadowTexture"));
        Assert.True(Shader.IsKeywordEnabled("_ReceiveShadow"));
        // The matrix must equal the light camera's projection times its view matrix, in that
        // order.
        Assert.Equal(light.projectionMatrix * light.worldToCameraMatrix, Shader.GetGlobalMatrix("_WorldToShadow"));
    }

    [Fact]
    public void ReloadBuildsTheSceneAnewAndTheGameStartsAgain()
    {
        Start();
        LevelManager before = LevelManager.Instance;
        Program.Run("tap Canvas/MenuUI/StartBtn");
        // gui Reload clicks the IMGUI button with that text, and the game is rebuilt while a level
        // is running.
        Program.Run("gui Reload");
        Assert.NotSame(before, LevelManager.Instance);
        Assert.NotNull(GameObject.Find("Canvas/MenuUI/StartBtn"));
        Assert.NotEmpty(LevelManager.Instance.LevelTargets);
        TestWorld.Seconds(30f);
        // By the end of these thirty simulated seconds, exactly one closeBannerAD call has been
        // logged.
        Assert.Equal(1, TestWorld.Count("[sdk] closeBannerAD()"));
    }

    [Fact]
    public void HittingEveryTargetCompletesTheLevelAndTheNextComesAfterThreeSeconds()
    {
        StartOnLevelOne();
        LevelManager levels = LevelManager.Instance;
        LevelTarget first = levels.LevelTargets[0];
        Color before = first.Renderer.material.color;
        // A straight upward flick hits the first of Level_1's three targets, which is then marked
        // as hit by the player and changes color.
        Program.Run("drag 540 700 540 400");
        Assert.True(first.HitReasonIsPlayer);
        Assert.NotEqual(before, first.Renderer.material.color);
        TestWorld.WaitFor(() => levels.LevelState == LevelManager.ELevelState.Succeed);
        Assert.Equal(1f, GameObject.Find("Canvas/GameUI/Img_LvProgress").GetComponent<Image>().fillAmount);
        Assert.True(GameObject.Find("Canvas/GameUI/NextLv").transform.localScale.x > 1f);
        Assert.NotNull(GameObject.Find("Canvas/GameUI/CompletedEff/CompleteTxt"));
        // The hit target is switched off later, after which a TargetEffect object is in the scene.
        TestWorld.WaitFor(() => !first.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("TargetEffect"));
        TestWorld.Seconds(3f);
        // Three seconds on, the next level is saved under the Level_ key and running, with no
        // interstitial after this first win.
        Assert.Equal(2, PlayerPrefs.GetInt("Level_"));
        Assert.Equal("2", Text("Canvas/GameUI/Txt_CurLv"));
        Assert.Equal(LevelManager.ELevelState.Playing, levels.LevelState);
        Assert.Equal(3, levels.LevelTargets.Count);
        Assert.Equal(0, TestWorld.Count("[sdk] showInterstitialVideoAd(success)"));
    }

    [Fact]
    public void EverySecondWinShowsAnInterstitialButNotWithinSixtySeconds()
    {
        Start();
        for (int win = 1; win <= 4; win++)
        {
            LevelManager.Instance.OnLevelCompleted(win);
        }
        // Four wins hold two even wins, 2 and 4, yet only one ad is shown, since both fall within
        // sixty seconds.
        Assert.Equal(1, TestWorld.Count("[sdk] showInterstitialVideoAd(success)"));
        TestWorld.Seconds(61f);
        LevelManager.Instance.OnLevelCompleted(5);
        LevelManager.Instance.OnLevelCompleted(6);
        // After 61 more seconds, win 6 is the next even win and shows the second ad.
        Assert.Equal(2, TestWorld.Count("[sdk] showInterstitialVideoAd(success)"));
    }

    [Fact]
    public void FifthLevelCompleteOpensTheRatePrompt()
    {
        Start(() => PlayerPrefs.SetInt("Level_", 5));
        Program.Run("tap Canvas/MenuUI/StartBtn");
        // ToArray gives a copy to loop over, so the loop still works if hitting a target changes
        // LevelTargets.
        foreach (LevelTarget target in LevelManager.Instance.LevelTargets.ToArray())
        {
            target.BeenHitByPlayer();
        }
        TestWorld.Frames(3);
        Assert.NotNull(GameObject.Find("Canvas/RateUI/Btn_star5"));
    }

    [Fact]
    public void RunningOutOfBallsFailsAndReviveContinuesAndContinueRestarts()
    {
        Start(() => PlayerPrefs.SetInt("Level_", 2));
        Program.Run("tap Canvas/MenuUI/StartBtn");
        Program.Run("drag 540 700 540 400");
        TestWorld.Seconds(3f);
        // Five balls less the one thrown above leaves four, so losing four ends the level in Fail.
        LoseBalls(4);
        Assert.Equal(LevelManager.ELevelState.Fail, LevelManager.Instance.LevelState);
        Assert.Equal(FightCamera.Instance.FarPosition, Camera.main.transform.position);
        Assert.Equal(1, TestWorld.Count("[sdk] showInterstitialVideoAd(failed)"));
        Program.Run("tap Canvas/GameOverUI/Btn_Revival");
        Assert.Null(GameObject.Find("Canvas/GameOverUI"));
        Assert.Equal(LevelManager.ELevelState.Playing, LevelManager.Instance.LevelState);
        Assert.Equal("5", ControlPlayer.Instance.GetComponentInChildren<TextMesh>().text);
        Program.Run("drag 540 700 615 400");
        TestWorld.Seconds(3f);
        // Progress is checked to two decimal places, 0.67, about two thirds.
        Assert.Equal(0.67f, GameObject.Find("Canvas/GameUI/Img_LvProgress").GetComponent<Image>().fillAmount, 2);

        // After the revive one ball went on the drag above, so four more losses fail the level
        // again.
        LoseBalls(4);
        LevelTarget old = LevelManager.Instance.LevelTargets[0];
        Program.Run("tap Canvas/GameOverUI/Btn_Continue");
        Assert.Equal(LevelManager.ELevelState.Playing, LevelManager.Instance.LevelState);
        // Continue restarts the level: the old target is destroyed, as its == null shows, and
        // three new ones are loaded.
        Assert.True(old == null);
        Assert.Equal(3, LevelManager.Instance.LevelTargets.Count);
    }

    [Fact]
    public void LastBallsOfferSkipAndSkipThroughTheAdGoesOnALevel()
    {
        StartOnLevelOne();
        Assert.Null(GameObject.Find("Canvas/GameUI/Btn_Skip"));
        // Losing three balls leaves two of five, and by then Btn_Skip is shown.
        LoseBalls(3);
        Program.Run("tap Canvas/GameUI/Btn_Skip");
        Assert.Equal("1", Text("Canvas/SkipUI/Txt_CurLv"));
        Assert.Equal("2", Text("Canvas/SkipUI/Txt_NextLv"));
        // Continue closes the skip screen and stays on the level; Btn_SkipLv then moves on to
        // level 2.
        Program.Run("tap Canvas/SkipUI/Btn_Continue");
        Assert.Null(GameObject.Find("Canvas/SkipUI"));
        Program.Run("tap Canvas/GameUI/Btn_Skip");
        Program.Run("tap Canvas/SkipUI/Btn_SkipLv");
        Assert.Null(GameObject.Find("Canvas/SkipUI"));
        Assert.Equal(2, LevelManager.Instance.CurLevel);
        Assert.Equal("2", Text("Canvas/GameUI/Txt_CurLv"));
    }

    [Fact]
    public void DebugToolsOpenRateCutAndPickTheLevel()
    {
        Start();
        Program.Run("menu Main OpenRate");
        Assert.NotNull(GameObject.Find("Canvas/RateUI"));
        Transform holder = new GameObject("Holder").transform;
        GameObject cube = new GameObject("Cube", typeof(CutIntoPieces));
        cube.transform.SetParent(holder);
        cube.GetComponent<CutIntoPieces>().PieceCount = new Vector3(2, 1, 1);
        Program.Run("menu Holder/Cube Cut");
        // The holder began with only the cube, so the cut added two children, as many as the 2×1×1
        // piece count.
        Assert.Equal(3, holder.childCount);

        TestWorld.Load(() =>
        {
            Scenes.BuildGame();
            // These are set in the builder, before any frame runs, so the first level loaded is
            // LevelID 3, which holds two bombs.
            LevelManager.Instance.UseThisLvID = true;
            LevelManager.Instance.LevelID = 3;
        });
        TestWorld.Frames(1);
        Assert.Equal(2, LevelManager.Instance.LevelBombs.Count);
    }

    [Fact]
    public void VibratorScreenSlidersSetTheShakeAndButtonShakesTenTimes()
    {
        TestWorld.Load(Scenes.BuildVibratorTest);
        TestWorld.Frames(1);
        Assert.Equal("137", Text("Canvas/Txt_Amplitude"));
        Assert.Equal("50", Text("Canvas/Txt_Milliseconds"));
        // Slider.value as defined here keeps 200 unclamped, so it reaches the listener and the
        // amplitude text.
        Program.Run("slide Canvas/Slider_Amplitude 200");
        Assert.Equal("200", Text("Canvas/Txt_Amplitude"));
        Program.Run("tap Canvas/StartBtn");
        TestWorld.Seconds(1f);
        // One tap gives ten shocks within a second, each at 50 milliseconds and the new amplitude
        // of 200.
        Assert.Equal(10, TestWorld.Count("[vibrator] StartShock(50, 200)"));
    }
}
