/*
 * The host's part, which a Unity scene would do: builds the game's objects in code with blank
 * placeholder art and sounds, wires the UI buttons, then drives frames, taps and presses and
 * tells what a player would see and hear.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AdiveryUnity;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    /// <summary>
    /// One frame's length in seconds. Wait and Tap step the engine in frames of this size, so 50
    /// frames make one second.
    /// </summary>
    public const float f_frame = 0.02f;
    /// <summary>
    /// Buttons handled by the settings object. Press sends their handlers there and every other
    /// name to the controller. Skip(1) in Build relies on settings coming first.
    /// </summary>
    static readonly string[] s_list_settings = { "settings", "music", "sounds", "vibrate", "daynight" };
    /// <summary>
    /// Maps a button, or a bubble's prefab name plus .ok or .no, to the handlers a click fires.
    /// Entries are separated by commas and run in order, and a word after a space is passed as an
    /// int, so "OnNavButton -1" becomes OnNavButton(-1).
    /// </summary>
    static readonly Dictionary<string, string> s_dict_clicks = new Dictionary<string, string>
    {
        ["settings"] = "v_btns_settings", ["music"] = "v_btns_music", ["sounds"] = "v_btns_sounds",
        ["vibrate"] = "v_btns_vibrate", ["daynight"] = "v_btns_daynight",
        ["quit"] = "v_btns_quit", ["back"] = "OnNavButton -1", ["next"] = "OnNavButton 1", ["ad"] = "OnAdButton",
        ["g_dialogue_win.ok"] = "v_btns_ok_win", ["g_dialogue_win.no"] = "v_btns_ok_win",
        ["g_dialogue_lose.ok"] = "v_btns_ok_lose", ["g_dialogue_lose.no"] = "v_btns_ok_lose",
        ["g_dialogue_the_end.ok"] = "v_btns_ok_the_end", ["g_dialogue_the_end.no"] = "v_btns_no_the_end",
        ["g_dialogue_quit.ok"] = "v_btns_ok_quit", ["g_dialogue_quit.no"] = "v_btns_no_quit,OnNoPressed",
        ["g_dialogue_vote.ok"] = "v_btns_ok_vote", ["g_dialogue_vote.no"] = "OnNoPressed",
        ["g_dialogue_jeo.ok"] = "OnOkJeo", ["g_dialogue_jeo.no"] = "OnNoPressed",
    };

    public its_controller controller;
    public settings settings;
    public music_manager music;
    /// <summary>
    /// Buttons under the names Press accepts, filled once in Build.
    /// </summary>
    public Dictionary<string, GameObject> g_dict_buttons = new Dictionary<string, GameObject>();
    GameObject g_screenshot;

    /// <summary>
    /// The object is parented before its flag is set, so an object made under the inactive root
    /// does not wake here.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// AddComponent wakes an object only when it is active in the hierarchy, so components added
    /// under the inactive root get their Awake at the end of Build.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// Placeholder sprites that carry only a name, so settings and eyes can pick among them by
    /// index.
    /// </summary>
    static List<Sprite> Sprites(params string[] names) => names.Select(n => new Sprite { name = n }).ToList();

    /// <summary>
    /// With an f_end of 0 the end event never comes from elapsed time, only from its_end_on_death.
    /// </summary>
    static Clip AddClip(GameObject g, float f_end, string s_end)
    {
        var clip = g.AddComponent<Clip>();
        clip.f_end = f_end;
        clip.s_end = s_end;
        return clip;
    }

    // Builds the scene inactive, fills the fields, then activates it as a scene load does.
    public static Scene Build(string s_prefs = "playerprefs.txt", int i_seed = 0)
    {
        // Static state outlives a scene, so each Build first clears the engine's objects and the
        // recordings. Without this, a second Build would leave the first scene's objects live.
        Engine.Reset();
        Adivery.Reset();
        Vibration.asked.Clear();
        // A fixed seed makes random choices, such as which clip of a sound plays, repeat from run
        // to run.
        Random.InitState(i_seed);
        PlayerPrefs.path = s_prefs;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.identifier = "com.company.game";

        var scene = new Scene();
        // music_manager's Awake reads MusicSource and anim, which would still be null if it woke
        // the moment it was added. Keeping the root inactive until the end prevents that.
        var root = Make("scene", null, false).transform;
        // The template holder is never activated, so templates never wake. Instantiate reparents
        // each copy, so a copy wakes at once if its own flag is on.
        var prefabs = Make("prefabs", null, false).transform;
        var c = scene.controller = Add<its_controller>("its_controller", root);
        c.main_camera = Add<Camera>("Main Camera", root);
        c.f_speed = 3f;
        c.anim_clouds = Add<Animator>("clouds", root);
        c.anim_bg = Add<Animator>("bg", root);
        c.anim_black = Add<Animator>("black", root);
        c.img_bg = c.anim_bg.gameObject.AddComponent<Image>();
        c.img_bg.color = new Color(0.2f, 0.3f, 0.4f);
        c.txt_lvls = Add<Text>("lvls", root);
        c.txt_taps = Add<Text>("taps", root);
        c.anim_lvls = c.txt_lvls.gameObject.AddComponent<Animator>();
        c.anim_taps = c.txt_taps.gameObject.AddComponent<Animator>();
        c.txt_tutorials = Add<TextMesh>("tutorial", root);
        c.s_list_tutorials.AddRange(new[] { "Tap the sleeping eye to wake it.", "Each tap makes an eye grow.",
            "A grown eye bursts and hits its neighbours.", "Let one burst wake the others." });
        c.t_bullets_parent = Make("bullets", root).transform;
        // Starts inactive, so its collider takes part in trigger checks only while it is shown.
        c.TouchIndicator = Make("z", root, false);
        c.TouchIndicator.AddComponent<CircleCollider2D>().radius = 0.3f;

        // UI buttons
        var ui = Make("ui", root).transform;
        // Each button is a bare object under the ui node, and Press looks it up by the same name.
        foreach (var s in s_list_settings.Concat(new[] { "quit", "back", "next", "ad" }))
        {
            scene.g_dict_buttons[s] = Make(s, ui);
        }
        c.g_list_lvls_taps_ad.AddRange(new[] { c.txt_lvls.gameObject, c.txt_taps.gameObject, scene.g_dict_buttons["ad"] });
        // Follows the order of s_list_settings, then quit.
        c.g_list_settings_music_sounds_vibrate_daynight_quit.AddRange(s_list_settings.Append("quit").Select(s => scene.g_dict_buttons[s]));
        c.g_list_bck_nxt.AddRange(new[] { scene.g_dict_buttons["back"], scene.g_dict_buttons["next"] });
        c.anim_ad = scene.g_dict_buttons["ad"].AddComponent<Animator>();
        c.anim_settings = scene.g_dict_buttons["settings"].AddComponent<Animator>();
        c.anim_quit = scene.g_dict_buttons["quit"].AddComponent<Animator>();

        // settings
        var st = scene.settings = Add<settings>("settings_panel", root);
        // Skips settings, so the four animators line up as music, sounds, vibrate, daynight.
        foreach (var s in s_list_settings.Skip(1))
        {
            st.anim_list_music_sounds_vibrate_daynight.Add(scene.g_dict_buttons[s].AddComponent<Animator>());
        }
        st.sp_list_daynight_day_night = Sprites("auto", "day", "night");
        st.img_daynight = scene.g_dict_buttons["daynight"].AddComponent<Image>();
        st.g_night = Make("night", root);
        // Each toggle gets a child named mute, and Report reads its activeSelf to tell whether
        // music, sounds or vibrate is off.
        st.g_music_mute = Make("mute", scene.g_dict_buttons["music"].transform);
        st.g_sounds_mute = Make("mute", scene.g_dict_buttons["sounds"].transform);
        st.g_vibrate_mute = Make("mute", scene.g_dict_buttons["vibrate"].transform);

        // music
        var m = scene.music = Add<music_manager>("music_manager", root);
        m.anim = m.gameObject.AddComponent<Animator>();
        m.MusicSource = m.gameObject.AddComponent<AudioSource>();
        m.MusicSource.clip = new AudioClip { name = "music" };
        // Four sources let up to four sounds overlap; a fifth sound reuses the first source.
        for (int i = 0; i < 4; i++)
        {
            m.au_list_players.Add(Add<AudioSource>("player", m.transform));
        }
        // One clip per sound, named after it, so a report's played line names the sound.
        foreach (var s in new[] { "m_click", "m_click_II", "m_i_wake_up", "m_splash", "m_win", "m_lose", "m_i_dialogues" })
        {
            m.class_list_ac.Add(new class_ac { s_name = s, ac_list_clips = { new AudioClip { name = s } } });
        }
        Add<AdManager>("AdManager", root);
        scene.g_screenshot = Add<screenshot>("screenshot", root).gameObject;

        // levels: 7 rows of 5 cells, a line of eyes each, taps enough to burst every eye
        for (int l = 0; l < 100; l++)
        {
            var lvl = new class_levels();
            // -1 marks an empty cell.
            lvl.i_list_i.AddRange(Enumerable.Repeat(-1, 35));
            // A level has l % 4 + l / 10 + 1 eyes: level 0 has one, level 13 has three and level
            // 99 has thirteen.
            for (int j = 0; j <= l % 4 + l / 10; j++)
            {
                var i_stage = (l + j * 3) % 5;
                // For level 13, the stages are 3, 1 and 4 at cells 21, 24 and 27 (the step is 1 +
                // 13 % 3 * 2 = 3). That level gets 2 + 4 + 1 = 7 taps.
                lvl.i_list_i[(l * 7 + j * (1 + l % 3 * 2)) % 35] = i_stage;
                lvl.i_taps += 5 - i_stage;
            }
            c.class_list_lvls.Add(lvl);
        }

        // the eye
        var eye = Make("eye", prefabs, false);
        var e = eye.AddComponent<EyeEnemy>();
        e.anim = eye.AddComponent<Animator>();
        e.bodyCollider = eye.AddComponent<CircleCollider2D>();
        e.bodyCollider.radius = 1f;
        for (int i = 0; i < 4; i++)
        {
            var part = Add<Animator>("i_" + i, eye.transform);
            var cornea = Add<Animator>("i_cornea_movement", part.transform);
            part.gameObject.AddComponent<i_anims>().anim = cornea;
            // There is no end event here, because f_end is 0 and its_end_on_death is off. Only the
            // breathing and blinking events repeat, every 2 seconds.
            var clip = AddClip(part.gameObject, 0f, null);
            clip.f_every = 2f;
            clip.s_list_every.AddRange(new[] { "v_ae_i_breath", "v_ae_i_cornea_movement", "v_ae_i_cornea_blink" });
            e.anim_list_i.Add(part);
            e.sr_list_i_cornea.Add(cornea.gameObject.AddComponent<SpriteRenderer>());
        }
        // The first child of the first part, which is the cornea added in the loop above.
        e.t_i_0_cornea_movement = e.anim_list_i[0].transform.GetChild(0);
        e.anim_i_cornea_movement = e.t_i_0_cornea_movement.GetComponent<Animator>();
        e.sp_list_i_cornea_idle_angry = Sprites("i_cornea_idle", "i_cornea_angry");
        e.sleepIcon = Add<AudioSource>("sleep", eye.transform).gameObject;
        e.sp_skins = Add<SpriteRenderer>("skins", eye.transform, false);
        // Ten names whose last letter cycles through r, l, u, d by index, so index 5 gives
        // i_skins_05l.
        e.sp_list_skins = Enumerable.Range(0, 10).Select(i => new Sprite { name = "i_skins_0" + i + "rlud"[i % 4] }).ToList();
        c.TargetPrefab = eye;

        // bullets, splashes and clouds
        c.g_bullet = Make("g_bullet", prefabs);
        c.g_bullet.AddComponent<bullets>();
        // A bullet moves 12 units a second along its up and sends v_destroy_self after one second,
        // about 12 units from where it started.
        AddClip(c.g_bullet, 1f, "v_destroy_self").f_fly = 12f;
        // The hitting collider sits on a child. Its radius of 0.3 plus an eye's radius of 1 means
        // a hit once centres are under 1.3 apart.
        Add<CircleCollider2D>("hit", c.g_bullet.transform).radius = 0.3f;
        c.g_splash = Make("g_splash", prefabs);
        c.g_splash.AddComponent<SelfCleaner>();
        AddClip(c.g_splash, 0.3f, "v_ae_destroyself");
        c.g_mini_clouds = Make("g_mini_clouds", prefabs, false);
        c.g_mini_clouds.AddComponent<Animator>();
        c.g_mini_clouds.AddComponent<SelfCleaner>();
        // Clouds send v_ae_destroyself after 8 seconds.
        AddClip(c.g_mini_clouds, 8f, "v_ae_destroyself");
        var clouds = Add<Animator>("clouds", c.g_mini_clouds.transform);
        for (int i = 0; i < 6; i++)
        {
            Make("cloud_" + i, clouds.transform, false);
        }

        // speech bubbles
        c.g_dialogue = Bubble("g_dialogue", false, prefabs, "Hi!||", "Who woke me?||", "Not so hard...||", "Zzz... oh.||");
        c.g_dialogue_win = Bubble("g_dialogue_win", true, prefabs, "All gone! On to the next one?|Next|Go");
        c.g_dialogue_lose = Bubble("g_dialogue_lose", true, prefabs, "Out of taps. Once more?|Retry|Again");
        c.g_dialogue_the_end = Bubble("g_dialogue_the_end", true, prefabs, "That was the last level. Look for an update?|Update|Replay");
        c.g_dialogue_quit = Bubble("g_dialogue_quit", true, prefabs, "Leaving already?|Quit|Stay");
        c.g_dialogue_vote = Bubble("g_dialogue_vote", true, prefabs, "Do you like the game? Rate it!|Rate|Later");
        c.g_dialogue_jeo = Bubble("g_dialogue_jeo", true, prefabs, "Try our other game too!|Show|Later");

        // Activation wakes every component under the root, depth first, in the order the objects
        // were added.
        root.gameObject.SetActive(true);
        return scene;
    }

    // Each entry is "body|ok|no".
    static GameObject Bubble(string name, bool its_big, Transform parent, params string[] s_entries)
    {
        var g = Make(name, parent);
        var d = g.AddComponent<dialogue>();
        d.anim = g.AddComponent<Animator>();
        d.IsBig = its_big;
        // This order fixes the indices Press uses: 1 for ok and 2 for no.
        foreach (var s in new[] { "body", "ok", "no" })
        {
            d.txt_list_txt_ok_no.Add(Add<Text>(s, g.transform));
        }
        // Each entry needs two bars; with fewer, s[2] throws.
        foreach (var s in s_entries.Select(x => x.Split('|')))
        {
            d.class_list_txt_ok_no.Add(new class_txt_ok_no { s_txt = s[0], OkText = s[1], NoText = s[2], i_size_txt = 40 });
        }
        // While the bubble lives, it sends v_ae_tiktok and v_ae_chck_g_i every second. Once its
        // animator's its_death is set, it sends v_ae_destroy_self once and the clip disables
        // itself.
        var clip = AddClip(g, 0f, "v_ae_destroy_self");
        clip.f_every = 1f;
        clip.s_list_every.AddRange(new[] { "v_ae_tiktok", "v_ae_chck_g_i" });
        clip.its_end_on_death = true;
        return g;
    }

    public void Wait(float f_seconds)
    {
        // Starting half a frame in counts whole frames despite float rounding: Wait(3) steps 150
        // frames and Wait(0.01) steps none. The loop stops early once the game quits.
        for (float t = f_frame / 2; t < f_seconds && !Application.hasQuit; t += f_frame)
        {
            Engine.Frame(f_frame);
        }
    }

    // A touch at a world point: press, then release in the next frame.
    public void Tap(float x, float y)
    {
        // The touch is down during one frame and released in the next, because the engine clears
        // the down and up flags after every frame.
        Input.Press(Camera.main.WorldToScreenPoint(new Vector3(x, y)));
        Engine.Frame(f_frame);
        Input.Release();
        Engine.Frame(f_frame);
    }

    // A UI button as the scene wires it: its down handler, its click handlers, its up handler.
    // ok and no are the buttons of the newest open big bubble.
    public bool Press(string name)
    {
        GameObject g_target = settings.gameObject, g_button;
        string s_down = "v_btns_down", s_up = "ReleaseButton", s_clicks;
        if (name == "ok" || name == "no")
        {
            // Objects are listed in creation order, so the last match is the newest bubble.
            // Bubbles already dying are passed over.
            var d = Object.FindObjectsOfType<dialogue>().LastOrDefault(x => x.IsBig && !x.anim.GetBool("its_death"));
            // A copy's name ends in (Clone), which is stripped to form the key, such as
            // g_dialogue_quit.ok.
            if (d == null || !s_dict_clicks.TryGetValue(d.name.Replace("(Clone)", "") + "." + name, out s_clicks))
            {
                return false;
            }
            g_target = d.gameObject;
            // The ok or no text object stands in as the button passed to the down and up handlers.
            g_button = d.txt_list_txt_ok_no[name == "ok" ? 1 : 2].gameObject;
            s_down = "v_btns_ok_no_down";
            s_up = "OnOkNoUp";
        }
        else if (!s_dict_clicks.TryGetValue(name, out s_clicks) || !g_dict_buttons[name].activeInHierarchy)
        {
            return false;
        }
        else
        {
            g_button = g_dict_buttons[name];
            // Settings toggles go to the settings object with its own down and up handlers. Quit,
            // back, next and ad go to the controller.
            if (!s_list_settings.Contains(name))
            {
                g_target = controller.gameObject;
                s_down = "v_btns_ui_down";
                s_up = "OnUiButtonUp";
            }
        }
        // Down, then the clicks in their listed order, then up, as a real press fires them. A
        // handler missing on the target throws.
        g_target.SendMessage(s_down, g_button);
        foreach (var s in s_clicks.Split(','))
        {
            var w = s.Split(' ');
            if (w.Length > 1)
            {
                g_target.SendMessage(w[0], int.Parse(w[1]));
            }
            else
            {
                g_target.SendMessage(s);
            }
        }
        g_target.SendMessage(s_up, g_button);
        return true;
    }

    // The screenshot object's context-menu item.
    public void Screenshot() => g_screenshot.SendMessage("v_screenshot");

    public List<EyeEnemy> Eyes()
    {
        // One entry per child of the controller's transform, null for a child without EyeEnemy.
        return Enumerable.Range(0, controller.transform.childCount).Select(i => controller.transform.GetChild(i).GetComponent<EyeEnemy>()).ToList();
    }

    // What a player would see and hear now, and what played, vibrated, showed as an ad or opened
    // as a store page since the last report.
    public string Report()
    {
        var s = new StringBuilder();
        s.Append(controller.txt_lvls.text + "  " + controller.txt_taps.text);
        if (controller.txt_tutorials.gameObject.activeSelf)
        {
            s.Append("  \"" + controller.txt_tutorials.text + "\"");
        }
        s.AppendLine();
        foreach (var e in Eyes())
        {
            s.AppendLine("  eye " + e.name + " at " + e.transform.position + " stage " + e.i_stage);
        }
        // Only bubbles that are active and have a current target are listed; big ones also show
        // their button texts.
        foreach (var d in Object.FindObjectsOfType<dialogue>().Where(d => d.CurrentTarget != null))
        {
            var t = d.txt_list_txt_ok_no;
            s.AppendLine("  bubble \"" + t[0].text + "\"" + (d.IsBig ? " [" + t[1].text + "] [" + t[2].text + "]" : ""));
        }
        s.Append("  music " + (settings.g_music_mute.activeSelf ? "off" : "on") + ", sounds " + (settings.g_sounds_mute.activeSelf ? "off" : "on"));
        s.AppendLine(", vibrate " + (settings.g_vibrate_mute.activeSelf ? "off" : "on") + ", night " + (settings.g_night.activeSelf ? "on" : "off"));
        Line(s, "played", AudioSource.played);
        Line(s, "vibrated", Vibration.asked.Select(ms => ms + "ms"));
        Line(s, "ad shown", Adivery.shown);
        Line(s, "store page", AndroidJavaObject.started.Select(i => i.fields["Data"] + " in " + i.fields["Package"]));
        AudioSource.played.Clear();
        Vibration.asked.Clear();
        Adivery.shown.Clear();
        AndroidJavaObject.started.Clear();
        if (Application.hasQuit)
        {
            s.AppendLine("  the game quit");
        }
        // TrimEnd drops the final line break.
        return s.ToString().TrimEnd();
    }

    /// <summary>
    /// Leaves out a category that has nothing in it.
    /// </summary>
    static void Line(StringBuilder s, string s_what, IEnumerable<string> s_list)
    {
        if (s_list.Any())
        {
            s.AppendLine("  " + s_what + ": " + string.Join(", ", s_list));
        }
    }
}
