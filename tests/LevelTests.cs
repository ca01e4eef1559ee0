/*
 * Plays levels through Launch.Game and the Scene helpers and checks the level text, taps left, eye
 * stages and saved progress. Levels are chosen by saving pp_lvls_current, which counts from 0 (a
 * saved 1 shows lvl.2), and pp_lvls_max before the launch. Launch.Clear tapes eyes until none has
 * i_stage 0 or more and then waits 3 s, which is how wins are driven. A hook passed to Launch.Game
 * runs before the start-up wait, so setting i_taps on class_list_lvls[0] there changes level one's
 * tap budget for the whole test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Report gives the level, the taps and the tutorial line, then each eye's position and stage.
    /// The pattern accepts -6 or -6.1 and 9 or 9.1 as the printed position.
    /// </summary>
    [Fact]
    public void StartsTheFirstLevelAndTapsAnEye()
    {
        var scene = Launch.Game();
        Assert.Contains("lvl.1  x5  \"Tap the sleeping eye to wake it.\"", scene.Report());
        scene.Tap(-6f, 9f);
        Assert.Matches(@"x4[^\n]*\n  eye 1 at \(-6(\.1)?, 9(\.1)?\) stage 1", scene.Report());
    }

    /// <summary>
    /// A first launch saves 0 for progress and every setting, and 99 for pp_lvls_maxxx. It shows
    /// one eye named 0 at (-6, 9) and hides back and next. After 3 more seconds on the default
    /// 1080x1920 screen the camera size is 13.5, and the sixth settings entry sits at y -9.
    /// </summary>
    [Fact]
    public void FirstLaunchSavesTheDefaultsAndStartsLevelOne()
    {
        var scene = Launch.Game();
        foreach (var s in new[] { "pp_lvls_current", "pp_lvls_max", "pp_voted", "pp_settings_music", "pp_settings_sounds", "pp_settings_vibrate", "pp_settings_daynight" })
        {
            Assert.Equal(0, PlayerPrefs.GetInt(s));
        }
        Assert.Equal(99, PlayerPrefs.GetInt("pp_lvls_maxxx"));
        var c = scene.controller;
        Assert.Equal(("lvl.1", "x5", "Tap the sleeping eye to wake it."), (c.txt_lvls.text, c.txt_taps.text, c.txt_tutorials.text));
        var e = Assert.Single(scene.Eyes());
        Assert.Equal("0", e.name);
        Assert.Same(e, scene.At(-6f, 9f));
        Assert.False(c.g_list_bck_nxt[0].activeSelf || c.g_list_bck_nxt[1].activeSelf);
        scene.Wait(3f);
        Assert.Equal(13.5f, c.main_camera.orthographicSize, 0.01f);
        Assert.Equal(-9f, c.g_list_settings_music_sounds_vibrate_daynight_quit[5].transform.localPosition.y);
    }

    /// <summary>
    /// Screen.height is shared and static, so it is set back right after the launch. The camera
    /// size was fixed at launch on the 2400 px screen: 13.5 × 10/18 = 7.5, and 7.5 ÷ (1080/2400 =
    /// 0.45) ≈ 16.67. Level 15 has an eye at (3, -9), and the first settings entry sits at y -13.
    /// </summary>
    [Fact]
    public void CameraGrowsOnANarrowScreenAndSettingsSitLowerOverABottomRow()
    {
        Screen.height = 2400;
        var scene = Launch.Game(null, null, ("pp_lvls_current", 14));
        Screen.height = 1920;
        scene.Wait(3f);
        Assert.Equal(13.5f * (10f / 18f) / (1080f / 2400f), scene.controller.main_camera.orthographicSize, 0.01f);
        Assert.NotNull(scene.At(3f, -9f));
        Assert.Equal(-13f, scene.controller.g_list_settings_music_sounds_vibrate_daynight_quit[0].transform.localPosition.y);
    }

    /// <summary>
    /// After level one is cleared, a relaunch on its save file starts at lvl.2 with back shown.
    /// </summary>
    [Fact]
    public void ASecondLaunchGoesOnAtTheLevelReached()
    {
        Launch.Game().Clear();
        var scene = Launch.Game(PlayerPrefs.path);
        Assert.Equal("lvl.2", scene.controller.txt_lvls.text);
        Assert.True(scene.controller.g_list_bck_nxt[0].activeSelf);
    }

    /// <summary>
    /// A tap on empty ground spends nothing, and while the quit bubble is open a tap on the eye
    /// leaves it at stage 1. With a budget of 1, the second tap finds x0 and also leaves the eye at
    /// stage 1.
    /// </summary>
    [Fact]
    public void TapsSpendOnlyOnAnEyeWhileTapsLastAndNoBubbleHoldsFocus()
    {
        var scene = Launch.Game();
        var e = scene.At(-6f, 9f);
        scene.Tap(e);
        Assert.Equal((1, "1", "x4"), (e.i_stage, e.name, scene.controller.txt_taps.text));
        Assert.Contains("m_i_wake_up", AudioSource.played);
        scene.Tap(0f, 0f);
        Assert.Equal("x4", scene.controller.txt_taps.text);
        scene.Press("quit");
        scene.Tap(e);
        Assert.Equal(1, e.i_stage);

        scene = Launch.Game(null, s => s.controller.class_list_lvls[0].i_taps = 1);
        e = scene.At(-6f, 9f);
        scene.Tap(e);
        scene.Tap(e);
        Assert.Equal((1, "x0"), (e.i_stage, scene.controller.txt_taps.text));
    }

    /// <summary>
    /// On level four the row at y -3 starts at stages 3, 1, 4, 2. Tapping the stage-4 eye at x 3
    /// plays m_splash four times and makes four bullets within 0.4 s. By 0.7 s that eye is gone,
    /// the eyes at x 0 and 6 have each gone up one stage, and the one at x -3 is unchanged.
    /// </summary>
    [Fact]
    public void ABurstHitsTheNeighboursAndCanBurstThemInTurn()
    {
        var scene = Launch.Game(null, null, ("pp_lvls_current", 3));
        Assert.Equal(new[] { 3, 1, 4, 2 }, new[] { -3f, 0f, 3f, 6f }.Select(x => scene.At(x, -3f).i_stage));
        scene.Tap(scene.At(3f, -3f));
        scene.Wait(0.4f);
        Assert.Equal(4, AudioSource.played.Count(s => s == "m_splash"));
        Assert.Equal(4, scene.controller.t_bullets_parent.childCount);
        scene.Wait(0.3f);
        Assert.Null(scene.At(3f, -3f));
        Assert.Equal(new[] { 3, 2, 3 }, new[] { -3f, 0f, 6f }.Select(x => scene.At(x, -3f).i_stage));

        // One tap at x 6 and three at x 0 empty the row, bursts included, and 1.5 s later the
        // counter reads x5.
        scene.Tap(scene.At(6f, -3f));
        for (int i = 0; i < 3; i++)
        {
            scene.Tap(scene.At(0f, -3f));
        }
        scene.Wait(1.5f);
        Assert.Equal("x5", scene.controller.txt_taps.text);
        Assert.Empty(scene.Eyes());
    }

    /// <summary>
    /// Clearing level one plays m_win and moves straight to lvl.2 with pp_lvls_max at 1. Clearing
    /// level five (saved as 4) keeps lvl.5 on screen until the win bubble's ok; then lvl.6 loads
    /// and pp_lvls_max becomes 5.
    /// </summary>
    [Fact]
    public void WinningGoesOnAtOnceToLevelFiveThenThroughTheWinBubble()
    {
        var scene = Launch.Game();
        scene.Clear();
        Assert.Contains("m_win", AudioSource.played);
        Assert.Equal(("lvl.2", 1), (scene.controller.txt_lvls.text, PlayerPrefs.GetInt("pp_lvls_max")));

        scene = Launch.Game(null, null, ("pp_lvls_current", 4), ("pp_lvls_max", 4));
        scene.Clear();
        Assert.Equal("lvl.5", scene.controller.txt_lvls.text);
        Assert.True(scene.Press("ok"));
        scene.Wait(3f);
        Assert.Equal(("lvl.6", 5), (scene.controller.txt_lvls.text, PlayerPrefs.GetInt("pp_lvls_max")));
    }

    /// <summary>
    /// Winning level 100, the last, shows a bubble whose ok starts one intent: the details link
    /// with the installer as its package. no then replays level 100 with its 13 eyes. installerName
    /// is shared, so it is cleared at the end.
    /// </summary>
    [Fact]
    public void WinningTheLastLevelOffersAnUpdateOrTheLevelAgain()
    {
        Application.installerName = "ir.mservices.market";
        var scene = Launch.Game(null, null, ("pp_lvls_current", 99), ("pp_lvls_max", 99));
        scene.Clear();
        Assert.True(scene.Press("ok"));
        var intent = Assert.Single(AndroidJavaObject.started);
        Assert.Equal(("myket://details?id=com.company.game", "ir.mservices.market"), (intent.fields["Data"].ToString(), intent.fields["Package"]));
        Assert.True(scene.Press("no"));
        scene.Wait(3f);
        Assert.Equal(("lvl.100", 13), (scene.controller.txt_lvls.text, scene.Eyes().Count));
        Application.installerName = "";
    }

    /// <summary>
    /// With one tap allowed, a single tap uses up the budget; m_lose plays, and ok restarts lvl.1
    /// with x1 and its eye back at stage 0.
    /// </summary>
    [Fact]
    public void LosingOffersTheSameLevelAgain()
    {
        var scene = Launch.Game(null, s => s.controller.class_list_lvls[0].i_taps = 1);
        scene.Tap(-6f, 9f);
        scene.Wait(3f);
        Assert.Contains("m_lose", AudioSource.played);
        Assert.True(scene.Press("ok"));
        scene.Wait(3f);
        Assert.Equal(("lvl.1", "x1", 0), (scene.controller.txt_lvls.text, scene.controller.txt_taps.text, scene.Eyes().Single().i_stage));
    }

    /// <summary>
    /// From lvl.3 with a max of 3, back goes to lvl.2. A second next pressed before the wait
    /// returns false, so only one step is taken. next is accepted up to the saved max (index 3,
    /// shown as lvl.4) and refused beyond it.
    /// </summary>
    [Fact]
    public void BackAndNextMoveOneLevel()
    {
        var scene = Launch.Game(null, null, ("pp_lvls_current", 2), ("pp_lvls_max", 3));
        Assert.True(scene.Press("back"));
        scene.Wait(3f);
        Assert.Equal("lvl.2", scene.controller.txt_lvls.text);
        Assert.True(scene.Press("next"));
        Assert.False(scene.Press("next"));
        scene.Wait(3f);
        Assert.Equal(("lvl.3", 2, 3), (scene.controller.txt_lvls.text, PlayerPrefs.GetInt("pp_lvls_current"), scene.Eyes().Count));
        Assert.True(scene.Press("next"));
        scene.Wait(3f);
        Assert.Equal("lvl.4", scene.controller.txt_lvls.text);
        Assert.False(scene.Press("next"));
    }
}
