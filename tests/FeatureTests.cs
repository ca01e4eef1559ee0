using System;
using System.IO;
using System.Linq;
using AdiveryUnity;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class FeatureTests
{
    /// <summary>
    /// Right after the first press only the first of the four animators has its_tf set, and 0.5 s
    /// later all four have it, so the options open one after another. A second press clears all
    /// four within 0.5 s. After a third press and a 6 s wait, all four are still cleared.
    /// </summary>
    [Fact]
    public void TheSettingsButtonOpensTheOptionsOneAfterAnotherAndClosesThem()
    {
        var scene = Launch.Game();
        var anims = scene.settings.anim_list_music_sounds_vibrate_daynight;
        scene.Press("settings");
        Assert.Equal(new[] { true, false, false, false }, anims.Select(a => a.GetBool("its_tf")));
        scene.Wait(0.5f);
        Assert.All(anims, a => Assert.True(a.GetBool("its_tf")));
        scene.Press("settings");
        scene.Wait(0.5f);
        Assert.All(anims, a => Assert.False(a.GetBool("its_tf")));
        scene.Press("settings");
        scene.Wait(6f);
        Assert.All(anims, a => Assert.False(a.GetBool("its_tf")));
    }

    /// <summary>
    /// The first music press must save 1, show the mute overlay and clear the music animator's
    /// its_tf.
    /// </summary>
    [Fact]
    public void SwitchesFlipTheirSavedValueAndOverlayAndSilence()
    {
        var scene = Launch.Game();
        scene.Press("music");
        Assert.Equal((1, true, false), (PlayerPrefs.GetInt("pp_settings_music"), scene.settings.g_music_mute.activeSelf, scene.music.anim.GetBool("its_tf")));
        scene.Press("sounds");
        scene.Press("vibrate");
        AudioSource.played.Clear();
        Vibration.asked.Clear();
        // With sounds and vibration also switched off, a tap on the level-one eye at (-6, 9) still
        // spends a tap (x5 to x4), yet nothing is played or vibrated.
        scene.Tap(-6f, 9f);
        Assert.Equal("x4", scene.controller.txt_taps.text);
        Assert.Empty(AudioSource.played);
        Assert.Empty(Vibration.asked);

        // A relaunch on the same save file restores all three overlays; pressing music again saves
        // 0, hides the overlay and plays exactly one clip, named music.
        scene = Launch.Game(PlayerPrefs.path);
        Assert.True(scene.settings.g_music_mute.activeSelf && scene.settings.g_sounds_mute.activeSelf && scene.settings.g_vibrate_mute.activeSelf);
        AudioSource.played.Clear();
        scene.Press("music");
        Assert.Equal((0, false, true), (PlayerPrefs.GetInt("pp_settings_music"), scene.settings.g_music_mute.activeSelf, scene.music.anim.GetBool("its_tf")));
        Assert.Equal(new[] { "music" }, AudioSource.played);
    }

    /// <summary>
    /// The night layer follows the clock in auto mode, with hours 21 through 6 counting as night.
    /// Each daynight press steps the saved value 1, 2, 0, showing the day, night and auto sprites
    /// with night off, on, then back to the clock's answer, which still holds 1.1 s later.
    /// </summary>
    [Fact]
    public void DayAndNightCycleAutoDayNight()
    {
        var scene = Launch.Game();
        var night = DateTime.Now.Hour >= 21 || DateTime.Now.Hour <= 6;
        Assert.Equal(night, scene.settings.g_night.activeSelf);
        foreach (var (i, s, on) in new[] { (1, "day", false), (2, "night", true), (0, "auto", night) })
        {
            scene.Press("daynight");
            Assert.Equal((i, s, on), (PlayerPrefs.GetInt("pp_settings_daynight"), scene.settings.img_daynight.sprite.name, scene.settings.g_night.activeSelf));
        }
        scene.Wait(1.1f);
        Assert.Equal(night, scene.settings.g_night.activeSelf);
    }

    /// <summary>
    /// i_player modulo the number of players picks the source for the next sound. One tap plays
    /// m_click_II there and m_i_wake_up on the following source, wrapping past the last one, and
    /// vibrates twice for 10 ms.
    /// </summary>
    [Fact]
    public void SoundsTakeTheNextPlayerInTurnAndVibrate()
    {
        var scene = Launch.Game();
        AudioSource.played.Clear();
        var players = scene.music.au_list_players;
        var i = scene.music.i_player % players.Count;
        scene.Tap(-6f, 9f);
        Assert.Equal(new[] { "m_click_II", "m_i_wake_up" }, new[] { players[i].clip.name, players[(i + 1) % players.Count].clip.name });
        Assert.Equal(new long[] { 10, 10 }, Vibration.asked.TakeLast(2));
        // A v_play call with false as its second argument must add nothing to the played list.
        scene.music.v_play("m_nothing", false, 10);
        Assert.Equal(new[] { "m_click_II", "m_i_wake_up" }, AudioSource.played);
    }

    /// <summary>
    /// A launch with pp_ad_interstitial saved as 8 shows the banner and the interstitial, and loads
    /// the rewarded placement; 3 more seconds show nothing else.
    /// </summary>
    [Fact]
    public void AdsShowOnlineAndTheAdButtonGivesATapForEachPreparation()
    {
        var scene = Launch.Game(null, null, ("pp_ad_interstitial", 8));
        Assert.Equal(new[] { "YOUR_BANNER_PLACEMENT_ID", "YOUR_INTERSTITIAL_PLACEMENT_ID" }, Adivery.shown);
        Assert.True(Adivery.IsLoaded("YOUR_REWARDED_PLACEMENT_ID"));
        scene.Wait(3f);
        Assert.Equal(2, Adivery.shown.Count);
        // From x5 the ad button gives x6, then no change, then x7, so a tap is given for each
        // preparation of the ad rather than for each press.
        foreach (var s in new[] { "x6", "x6", "x7" })
        {
            scene.Press("ad");
            Assert.Equal(s, scene.controller.txt_taps.text);
        }

        // The hook runs before the 3 s start-up wait, so the game starts offline: nothing is shown
        // and the ad button leaves the taps at x5.
        scene = Launch.Game(null, s => Application.internetReachability = NetworkReachability.NotReachable);
        scene.Press("ad");
        Assert.Empty(Adivery.shown);
        Assert.Equal("x5", scene.controller.txt_taps.text);
    }

    /// <summary>
    /// Two presses of quit still leave exactly one big dialogue. Its no button closes it, and ok
    /// sets Application.hasQuit.
    /// </summary>
    [Fact]
    public void QuitOpensOneBubbleThatQuitsOrCloses()
    {
        var scene = Launch.Game();
        scene.Press("quit");
        scene.Press("quit");
        scene.Wait(0.1f);
        Assert.Single(Object.FindObjectsOfType<dialogue>(), d => d.IsBig);
        Assert.True(scene.Press("no"));
        scene.Wait(0.1f);
        Assert.DoesNotContain(Object.FindObjectsOfType<dialogue>(), d => d.IsBig);
        scene.Press("quit");
        scene.Wait(0.1f);
        Assert.True(scene.Press("ok"));
        Assert.True(Application.hasQuit);
    }

    /// <summary>
    /// With pp_vote saved as 9, the launch opens a bubble whose ok saves pp_voted as 1 and starts
    /// one intent: the expected details link with the installer as its package.
    /// </summary>
    [Fact]
    public void EveryTenthLevelStartAsksForAVoteOrShowsTheOtherGame()
    {
        Application.installerName = "com.farsitel.bazaar";
        var scene = Launch.Game(null, null, ("pp_vote", 9));
        Assert.True(scene.Press("ok"));
        Assert.Equal(1, PlayerPrefs.GetInt("pp_voted"));
        var intent = Assert.Single(AndroidJavaObject.started);
        Assert.Equal(("bazaar://details?id=com.company.game", "com.farsitel.bazaar"), (intent.fields["Data"].ToString(), intent.fields["Package"]));

        Application.installerName = "";
        // With no installer name, the link must still use one of the two store schemes.
        scene = Launch.Game(PlayerPrefs.path, null, ("pp_vote", 9));
        Assert.True(scene.Press("ok"));
        intent = Assert.Single(AndroidJavaObject.started);
        Assert.Matches("^(bazaar://details|myket://details)", intent.fields["Data"].ToString());
        Assert.DoesNotContain(Application.identifier, intent.fields["Data"].ToString());
    }

    /// <summary>
    /// On a fresh level one no bubble takes a target within 20 s. With pp_lvls_current at 1 the
    /// test steps one frame at a time, up to 1000 frames, until some bubble has one.
    /// </summary>
    [Fact]
    public void ChatBubblesTalkOnAwakeEyesAndEnd()
    {
        var scene = Launch.Game();
        scene.Wait(20f);
        Assert.DoesNotContain(Object.FindObjectsOfType<dialogue>(), d => d.CurrentTarget != null);

        scene = Launch.Game(null, null, ("pp_lvls_current", 1));
        dialogue bubble = null;
        for (int i = 0; i < 1000 && bubble == null; i++)
        {
            scene.Wait(Scene.f_frame);
            bubble = Object.FindObjectsOfType<dialogue>().FirstOrDefault(d => d.CurrentTarget != null);
        }
        // While an eye talks, its name ends in _dialogue. After 0.34 s the first line is a strict
        // prefix of one of the bubble's texts, so the text is still typing. 1 s later it is
        // complete. The bubble lasts past 3 s but is gone 1.5 s after that, and the eye's name is
        // one character again.
        var eye = bubble.CurrentTarget;
        Assert.EndsWith("_dialogue", eye.name);
        var texts = bubble.class_list_txt_ok_no.Select(t => t.s_txt).ToList();
        scene.Wait(0.34f);
        Assert.Contains(texts, s => s.Length > bubble.txt_list_txt_ok_no[0].text.Length && s.StartsWith(bubble.txt_list_txt_ok_no[0].text));
        scene.Wait(1f);
        Assert.Contains(bubble.txt_list_txt_ok_no[0].text, texts);
        scene.Wait(3f);
        Assert.False(bubble == null);
        scene.Wait(1.5f);
        Assert.True(bubble == null);
        Assert.Equal(1, eye.name.Length);

        // A bubble made by hand picks a target within 0.1 s. Tapping that eye until no eye with
        // i_stage 0 or above is found there must end the bubble within 1.5 s.
        bubble = Object.Instantiate(scene.controller.g_dialogue, Vector3.zero, Quaternion.identity).GetComponent<dialogue>();
        scene.Wait(0.1f);
        while (scene.At(bubble.CurrentTarget.transform.position.x, bubble.CurrentTarget.transform.position.y)?.i_stage >= 0)
        {
            scene.Tap(bubble.CurrentTarget.GetComponent<EyeEnemy>());
        }
        scene.Wait(1.5f);
        Assert.True(bubble == null);
    }

    /// <summary>
    /// After 8 s a cloud clone shows 2, 4 or 6 of its first child's six shapes, with an x scale of
    /// 0.3 to 1 in size; Math.Abs allows a mirrored scale. 8 s later the clone has removed itself.
    /// </summary>
    [Fact]
    public void MiniCloudsDriftByAndCleanThemselvesUp()
    {
        var scene = Launch.Game();
        scene.Wait(8f);
        var g = GameObject.Find("g_mini_clouds(Clone)");
        var shapes = Enumerable.Range(0, 6).Count(i => g.transform.GetChild(0).GetChild(i).gameObject.activeSelf);
        Assert.Contains(shapes, new[] { 2, 4, 6 });
        Assert.InRange(Math.Abs(g.transform.localScale.x), 0.3f, 1f);
        scene.Wait(8f);
        Assert.True(g == null);
    }

    /// <summary>
    /// After a hundred rounds of the three idle events on the level-two eye at (0, 6), f_speed must
    /// lie between 0.5 and 1.5, i_anim must be nonzero, and the blink, called last, must hold the
    /// state.
    /// </summary>
    [Fact]
    public void IdleEyesBreatheGlanceAndBlink()
    {
        var scene = Launch.Game(null, null, ("pp_lvls_current", 1));
        var idle = scene.At(0f, 6f).anim_list_i[0].GetComponent<i_anims>();
        for (int i = 0; i < 100; i++)
        {
            idle.v_ae_i_breath();
            idle.v_ae_i_cornea_movement();
            idle.v_ae_i_cornea_blink();
        }
        Assert.InRange(idle.anim.GetFloat("f_speed"), 0.5f, 1.5f);
        Assert.NotEqual(0, idle.anim.GetInteger("i_anim"));
        Assert.Equal("i_cornea_blink", idle.anim.state);
    }

    /// <summary>
    /// In a new temporary working directory two shots write 0.png and 1.png and leave scr at 2. The
    /// process-wide directory is set back at the end.
    /// </summary>
    [Fact]
    public void ScreenshotsAreNumbered()
    {
        var scene = Launch.Game();
        var dir = Environment.CurrentDirectory;
        Environment.CurrentDirectory = Directory.CreateTempSubdirectory().FullName;
        scene.Screenshot();
        scene.Screenshot();
        Assert.True(File.Exists("0.png") && File.Exists("1.png"));
        Assert.Equal(2, PlayerPrefs.GetInt("scr"));
        Environment.CurrentDirectory = dir;
    }
}
