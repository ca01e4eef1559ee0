using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class its_controller : MonoBehaviour
{
    public static its_controller instance;

    [Header("level design")]
    public List<class_levels> class_list_lvls = new List<class_levels>();

    [Header("camera")]
    public Camera main_camera;
    public float f_size_I;
    public float f_size_II;
    public float f_speed;

    [Header("animators")]
    public Animator anim_clouds;
    public Animator anim_bg;
    public Animator anim_black;
    public Animator anim_lvls;
    public Animator anim_taps;
    public Animator anim_ad;
    public Animator anim_settings;
    public Animator anim_quit;

    [Space]
    public List<GameObject> g_list_lvls_taps_ad = new List<GameObject>();
    public List<GameObject> g_list_settings_music_sounds_vibrate_daynight_quit = new List<GameObject>();
    public List<GameObject> g_list_bck_nxt = new List<GameObject>();

    [Space]    //  TUTORIALS
    public List<string> s_list_tutorials = new List<string>();

    [Header("objects")]
    public Image img_bg;
    public Text txt_lvls;
    public Text txt_taps;
    public GameObject g_mini_clouds;
    public GameObject g_bullet;
    public GameObject g_splash;
    public Transform t_bullets_parent;
    public TextMesh txt_tutorials;
    public GameObject g_dialogue;
    public GameObject g_dialogue_win;
    public GameObject g_dialogue_lose;
    public GameObject g_dialogue_the_end;
    public GameObject g_dialogue_quit;
    public GameObject g_dialogue_vote;
    public GameObject g_dialogue_jeo;
    public GameObject TouchIndicator;
    public GameObject TargetPrefab;
    public bool its_gaming;

    [Header("global variables")]
    public int i_taps;



    private void Awake()
    {
        instance = this;

        v_first_install();
    }

    private void v_first_install()
    {
        if (PlayerPrefs.GetInt("pp_first_install") == 0)
        {
            PlayerPrefs.SetInt("pp_first_install", 1);

            PlayerPrefs.SetInt("pp_lvls_current", 0);
            PlayerPrefs.SetInt("pp_lvls_max", 0);
            PlayerPrefs.SetInt("pp_lvls_maxxx", 99);
            PlayerPrefs.SetInt("pp_vote", 0);
            PlayerPrefs.SetInt("pp_voted", 0);

            PlayerPrefs.SetInt("pp_settings_music", 0);
            PlayerPrefs.SetInt("pp_settings_sounds", 0);
            PlayerPrefs.SetInt("pp_settings_vibrate", 0);
            PlayerPrefs.SetInt("pp_settings_daynight", 0);
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        PlayerPrefs.SetInt("pp_first_time_opening_game", 0);

        PlayerPrefs.SetInt("pp_tiktok_chck_win_lose", 0);



        float f_target_aspect = 10f / 18f;
        var f_aspect = (float)Screen.width / Screen.height;



        if (f_aspect >= f_target_aspect)
        {
            f_size_I = 13.5f;
        }
        else
        {
            f_size_I = 13.5f * (f_target_aspect / f_aspect);
        }



        StartCoroutine(iEnum_tiktok());
    }

    public void v_start()
    {
        StartCoroutine(Start());
    }
    IEnumerator Start()
    {
        f_size_I += 5f;
        anim_clouds.SetBool("its_tf", true);
        g_list_bck_nxt[0].SetActive(false);
        g_list_bck_nxt[1].SetActive(false);



        yield return new WaitForSeconds(1f);



        print(PlayerPrefs.GetInt("pp_lvls_current") + " | " + PlayerPrefs.GetInt("pp_lvls_max") + " | " + PlayerPrefs.GetInt("pp_lvls_maxxx"));

        i_taps = 0;
        txt_lvls.text = "lvls.";
        txt_taps.text = "x";



        List<GameObject> g_list_i = new List<GameObject>();
        for (int i1 = 0; i1 < transform.childCount; i1++)
        {
            g_list_i.Add(transform.GetChild(i1).gameObject);
        }
        for (int i1 = 0; i1 < g_list_i.Count; i1++)
        {
            Destroy(g_list_i[i1]);
        }
        g_list_i.Clear();

        its_gaming = false;
        anim_black.SetInteger("i_anim", 0);

        PlayerPrefs.SetInt("pp_d_quit", 0);
        StartCoroutine(iEnum_ui_btns_tf(false));



        /// BG
        if (PlayerPrefs.GetInt("pp_first_time_opening_game") == 0)
        {
            anim_bg.SetInteger("i_anim", 0);

            PlayerPrefs.SetInt("pp_first_time_opening_game", 1);
        }
        else
        {
            anim_bg.SetInteger("i_anim", Random.Range(0, 8));
        }



        /// SETTINGS
        var clvl = class_list_lvls[PlayerPrefs.GetInt("pp_lvls_current")];
        var f_y = -9f;
        if (clvl.i_list_i[30] >= 0 || clvl.i_list_i[31] >= 0 || clvl.i_list_i[32] >= 0 ||
            clvl.i_list_i[33] >= 0 || clvl.i_list_i[34] >= 0)
        {
            f_y = -13f;
        }
        for (int i1 = 0; i1 < g_list_settings_music_sounds_vibrate_daynight_quit.Count; i1++)
        {
            var v3_p = g_list_settings_music_sounds_vibrate_daynight_quit[i1].transform.localPosition;
            v3_p.y = f_y;
            g_list_settings_music_sounds_vibrate_daynight_quit[i1].transform.localPosition = v3_p;
        }



        /// MAIN CAMERA
        var f_camera_y = Mathf.Lerp(g_list_settings_music_sounds_vibrate_daynight_quit[0].transform.position.y, 13f, 0.5f);
        main_camera.transform.position = new Vector3(0f, f_camera_y, 0f);



        yield return new WaitForSeconds(1f);
        anim_clouds.SetBool("its_tf", false);
        f_size_I -= 5f;



        /// TUTORIAL
        if (PlayerPrefs.GetInt("pp_lvls_current") < s_list_tutorials.Count)
        {
            txt_tutorials.gameObject.SetActive(true);
            txt_tutorials.text = s_list_tutorials[PlayerPrefs.GetInt("pp_lvls_current")];
        }
        else
        {
            txt_tutorials.gameObject.SetActive(false);
        }



        /// LEVEL
        var i_cell = 0;
        clvl = class_list_lvls[PlayerPrefs.GetInt("pp_lvls_current")];
        i_taps = clvl.i_taps;
        for (float f_row = 9f; f_row >= -9f; f_row -= 3f)
        {
            for (float f_column = -6f; f_column <= 6f; f_column += 3f)
            {
                if (clvl.i_list_i[i_cell] >= 0)
                {
                    var g1 = Instantiate(TargetPrefab, new Vector3(f_column, f_row, 10f), Quaternion.identity, transform);
                    g1.name = clvl.i_list_i[i_cell].ToString();

                    g_list_i.Insert(Random.Range(0, g_list_i.Count), g1);
                }

                i_cell += 1;
            }
        }

        for (int i1 = 0; i1 < g_list_i.Count; i1++)
        {
            g_list_i[i1].SetActive(true);

            yield return new WaitForSeconds(0.01f);
        }



        /// BCK NXT
        if (PlayerPrefs.GetInt("pp_lvls_current") == 0)
        {
            g_list_bck_nxt[0].SetActive(false);
        }
        else
        {
            g_list_bck_nxt[0].SetActive(true);
        }
        if (PlayerPrefs.GetInt("pp_lvls_current") < PlayerPrefs.GetInt("pp_lvls_max"))
        {
            g_list_bck_nxt[1].SetActive(true);
        }
        else
        {
            g_list_bck_nxt[1].SetActive(false);
        }



        txt_lvls.text = "lvl." + (PlayerPrefs.GetInt("pp_lvls_current") + 1).ToString();
        txt_taps.text = "x" + i_taps.ToString();



        /// UI BUTTONS ANIMATORS
        if (PlayerPrefs.GetInt("pp_lvls_current") != 0)
        {
            if (PlayerPrefs.GetInt("pp_lvls_current") <= 3)
            {
                anim_taps.SetBool("its_tf", true);
            }
            else
            {
                StartCoroutine(iEnum_ui_btns_tf(true));
            }
        }



        PlayerPrefs.SetInt("pp_vote", PlayerPrefs.GetInt("pp_vote") + 1);
        if (PlayerPrefs.GetInt("pp_vote") == 10)
        {
            PlayerPrefs.SetInt("pp_vote", 0);

            if (PlayerPrefs.GetInt("pp_voted") == 0)
            {
                v_dialogue_vote();
            }
            else
            {
                v_dialogue_jeo();
            }
        }



        PlayerPrefs.SetInt("pp_ad_interstitial", PlayerPrefs.GetInt("pp_ad_interstitial") + 1);
        if (PlayerPrefs.GetInt("pp_ad_interstitial") >= 9)
        {
            PlayerPrefs.SetInt("pp_ad_interstitial", 0);

            if (PlayerPrefs.GetInt("pp_ad") > 0)
            {
                AdManager.instance.v_ad_interstitial_show();
            }
        }



        its_gaming = true;
    }
    public void v_taps(int _i_positive_negative)
    {
        i_taps += _i_positive_negative;
        txt_taps.text = "x" + i_taps.ToString();

        music_manager.instance.v_play("m_click_II", false, 10);
    }
    public void v_btns_ui_down(GameObject _g)
    {
        music_manager.instance.v_play("m_click", false, 10);

        _g.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
    }
    public void OnUiButtonUp(GameObject _g)
    {
        _g.transform.localScale = new Vector3(1f, 1f, 1f);
    }
    public void OnNavButton(int _i_bcknxt)
    {
        PlayerPrefs.SetInt("pp_lvls_current", PlayerPrefs.GetInt("pp_lvls_current") + _i_bcknxt);

        StartCoroutine(Start());
    }
    public void OnAdButton()
    {
        if (PlayerPrefs.GetInt("pp_ad") > 0)
        {
            AdManager.instance.v_ad_rewarded_show();
        }
    }
    public void v_btns_quit()   //  UI BUTTON ON CLICK
    {
        if (PlayerPrefs.GetInt("pp_d_quit") == 0)
        {
            PlayerPrefs.SetInt("pp_d_quit", 1);

            Instantiate(g_dialogue_quit, Vector3.zero, Quaternion.identity);
        }
    }
    public void v_dialogue_focus(int _i_plus_minus)
    {
        var i1 = anim_black.GetInteger("i_anim") + _i_plus_minus;
        if (i1 < 0)
        {
            i1 = 0;
        }
        anim_black.SetInteger("i_anim", i1);
    }
    IEnumerator iEnum_ui_btns_tf(bool _its_tf)
    {
        anim_lvls.SetBool("its_tf", _its_tf);
        yield return new WaitForSeconds(0.1f);
        anim_taps.SetBool("its_tf", _its_tf);
        yield return new WaitForSeconds(0.1f);
        anim_ad.SetBool("its_tf", _its_tf);
        yield return new WaitForSeconds(0.1f);
        
        anim_settings.SetBool("its_tf", _its_tf);
        anim_quit.SetBool("its_tf", _its_tf);
    }
    IEnumerator iEnum_tiktok()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            AdManager.instance.v_start();
            settings.instance.v_tiktok();

            PlayerPrefs.SetInt("pp_tiktok_chck_win_lose", PlayerPrefs.GetInt("pp_tiktok_chck_win_lose") + 1);
            if (PlayerPrefs.GetInt("pp_tiktok_chck_win_lose") >= 2)
            {
                PlayerPrefs.SetInt("pp_tiktok_chck_win_lose", 0);
                v_chck_win_lose();
            }

            PlayerPrefs.SetInt("pp_tiktok_dialogue", PlayerPrefs.GetInt("pp_tiktok_dialogue") + 1);
            if (PlayerPrefs.GetInt("pp_tiktok_dialogue") >= 3)
            {
                PlayerPrefs.SetInt("pp_tiktok_dialogue", Random.Range(0, 2));
                v_dialogue();
            }

            PlayerPrefs.SetInt("pp_tiktok_mc", PlayerPrefs.GetInt("pp_tiktok_mc") + 1);
            if (PlayerPrefs.GetInt("pp_tiktok_mc") >= 10)
            {
                PlayerPrefs.SetInt("pp_tiktok_mc", 0);
                v_mini_clouds();
            }
        }
    }
    void v_chck_win_lose()
    {
        if (its_gaming)
        {
            print(PlayerPrefs.GetInt("pp_i_bullets"));

            /// WIN    | check 1
            if (transform.childCount == 0)
            {
                its_gaming = false;
                StartCoroutine(iEnum_ui_btns_tf(false));

                music_manager.instance.v_play("m_win", false, 10);

                /// lvl 100 | check 2
                if (PlayerPrefs.GetInt("pp_lvls_current") >= PlayerPrefs.GetInt("pp_lvls_maxxx"))
                {
                    var g1 = Instantiate(TargetPrefab, Vector3.zero, Quaternion.identity, transform);
                    g1.name = Random.Range(1, 4).ToString();
                    g1.SetActive(true);

                    Instantiate(g_dialogue_the_end, Vector3.zero, Quaternion.identity);
                }

                /// OTHER LVLS
                else
                {
                    /// 1-2-3-4 WITHOUT DIALOGUE | check 3
                    if (PlayerPrefs.GetInt("pp_lvls_current") <= 3)
                    {
                        v_dialogue_focus(-1);



                        PlayerPrefs.SetInt("pp_lvls_current", PlayerPrefs.GetInt("pp_lvls_current") + 1);

                        /// check update max lvls
                        if (PlayerPrefs.GetInt("pp_lvls_current") > PlayerPrefs.GetInt("pp_lvls_max"))
                        {
                            PlayerPrefs.SetInt("pp_lvls_max", PlayerPrefs.GetInt("pp_lvls_max") + 1);
                        }

                        v_start();
                    }
                    /// OTHER LVLS
                    else
                    {
                        var v3_p = new Vector3(Random.Range(-5f, 5f), Random.Range(-5f, 5f), 0f);
                        var g1 = Instantiate(TargetPrefab, v3_p, Quaternion.identity, transform);
                        g1.name = Random.Range(1, 4).ToString();
                        g1.SetActive(true);

                        Instantiate(g_dialogue_win, Vector3.zero, Quaternion.identity);
                    }
                }
            }
            /// LOSE   | check 2
            else if (i_taps <= 0 && t_bullets_parent.childCount <= 0)
            {
                its_gaming = false;
                StartCoroutine(iEnum_ui_btns_tf(false));

                music_manager.instance.v_play("m_lose", false, 10);

                Instantiate(g_dialogue_lose, Vector3.zero, Quaternion.identity);
            }
        }
    }
    void v_dialogue()
    {
        if (its_gaming)
        {
            if (transform.childCount >= 1)
            {
                if (Random.Range(0, 2) == 0)   //  1 <> 2
                {
                    Instantiate(g_dialogue, Vector3.zero, Quaternion.identity);
                }
            }
        }
    }
    void v_dialogue_vote()
    {
        Instantiate(g_dialogue_vote, Vector3.zero, Quaternion.identity);
    }
    void v_dialogue_jeo()
    {
        Instantiate(g_dialogue_jeo, Vector3.zero, Quaternion.identity);
    }
    void v_mini_clouds()
    {
        var g1 = Instantiate(g_mini_clouds, Vector3.zero, Quaternion.identity);
        g1.transform.position = new Vector3(0f, Random.Range(-15f, 15f), 0f);

        var g_list_clouds = new List<GameObject>();
        g_list_clouds.Add(g1.transform.GetChild(0).GetChild(0).gameObject);
        g_list_clouds.Add(g1.transform.GetChild(0).GetChild(1).gameObject);
        g_list_clouds.Add(g1.transform.GetChild(0).GetChild(2).gameObject);
        g_list_clouds.Add(g1.transform.GetChild(0).GetChild(3).gameObject);
        g_list_clouds.Add(g1.transform.GetChild(0).GetChild(4).gameObject);
        g_list_clouds.Add(g1.transform.GetChild(0).GetChild(5).gameObject);

        var i_type = Random.Range(1, 4);   //  random types
        if (i_type == 1)   //  type 1
        {
            g_list_clouds[1].SetActive(true);
            g_list_clouds[4].SetActive(true);
        }
        else if (i_type == 2)  //  type 2
        {
            i_type = Random.Range(1, 3);
            if (i_type == 1)
            {
                g_list_clouds[0].SetActive(true);
                g_list_clouds[1].SetActive(true);
                g_list_clouds[3].SetActive(true);
                g_list_clouds[4].SetActive(true);
            }
            else
            {
                g_list_clouds[1].SetActive(true);
                g_list_clouds[2].SetActive(true);
                g_list_clouds[4].SetActive(true);
                g_list_clouds[5].SetActive(true);
            }
        }
        else if (i_type == 3)  //  type 3
        {
            g_list_clouds[0].SetActive(true);
            g_list_clouds[1].SetActive(true);
            g_list_clouds[2].SetActive(true);
            g_list_clouds[3].SetActive(true);
            g_list_clouds[4].SetActive(true);
            g_list_clouds[5].SetActive(true);
        }

        var f_scale = Random.Range(0.3f, 1f);
        g1.transform.localScale = new Vector3(f_scale, f_scale, 1f);

        if (Random.Range(0, 2) == 0)    //  1 <> 2
        {
            g1.transform.localScale = new Vector3(-f_scale, f_scale, 1f);
            g1.transform.GetChild(0).localScale = new Vector3(-1f, 1f, 1f);
        }

        g1.SetActive(true);

        /// anims speed
        g1.GetComponent<Animator>().SetFloat("f_speed", Random.Range(0.5f, 1.5f));
        g1.transform.GetChild(0).GetComponent<Animator>().SetFloat("f_speed", Random.Range(0.5f, 1.5f));
    }
    public void v_vote()
    {
        PlayerPrefs.SetInt("pp_voted", 1);

        if (Application.installerName == "com.farsitel.bazaar")
        {
            v_cafe_myket("bazaar://details?id=" + Application.identifier, "com.farsitel.bazaar");
        }
        else if (Application.installerName == "ir.mservices.market")
        {
            v_cafe_myket("myket://comment?id=" + Application.identifier, "ir.mservices.market");
        }
        else
        {
            if (Random.Range(0, 2) == 0)    //  1 <> 2
            {
                v_cafe_myket("bazaar://details?id=" + Application.identifier, "com.farsitel.bazaar");
            }
            else
            {
                v_cafe_myket("myket://comment?id=" + Application.identifier, "ir.mservices.market");
            }
        }
    }
    public void OpenJeoStore()
    {
        if (Application.installerName == "com.farsitel.bazaar")
        {
            v_cafe_myket("bazaar://details?id=CALROZA.games.jeo", "com.farsitel.bazaar");
        }
        else if (Application.installerName == "ir.mservices.market")
        {
            v_cafe_myket("myket://details?id=CALROZA.games.jeo", "ir.mservices.market");
        }
        else
        {
            if (Random.Range(0, 2) == 0)    //  1 <> 2
            {
                v_cafe_myket("bazaar://details?id=CALROZA.games.jeo", "com.farsitel.bazaar");
            }
            else
            {
                v_cafe_myket("myket://details?id=CALROZA.games.jeo", "ir.mservices.market");
            }
        }
    }
    public void v_chck_update()
    {
        if (Application.installerName == "com.farsitel.bazaar")
        {
            v_cafe_myket("bazaar://details?id=" + Application.identifier, "com.farsitel.bazaar");
        }
        else if (Application.installerName == "ir.mservices.market")
        {
            v_cafe_myket("myket://details?id=" + Application.identifier, "ir.mservices.market");
        }
        else
        {
            if (Random.Range(0, 2) == 0)    //  1 <> 2
            {
                v_cafe_myket("bazaar://details?id=" + Application.identifier, "com.farsitel.bazaar");
            }
            else
            {
                v_cafe_myket("myket://details?id=" + Application.identifier, "ir.mservices.market");
            }
        }
    }
    void v_cafe_myket(string _s_address, string _s_cafemyket)
    {
        #if UNITY_ANDROID    && UNITY_EDITOR || UNITY_ANDROID && !UNITY_EDITOR
        AndroidJavaClass class_Intent = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject oAndroidJavaObject = new AndroidJavaObject("android.content.Intent");
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        oAndroidJavaObject.Call<AndroidJavaObject>("setAction", class_Intent.GetStatic<string>("ACTION_VIEW"));
        oAndroidJavaObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", _s_address));
        oAndroidJavaObject.Call<AndroidJavaObject>("setPackage", _s_cafemyket);
        new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("startActivity", oAndroidJavaObject);
        #endif
    }



    private void Update()
    {
        /// MAIN CAMERA
        f_size_II = Mathf.Lerp(f_size_II, f_size_I, f_speed * Time.deltaTime);
        main_camera.orthographicSize = f_size_II;



        if (Input.GetMouseButtonDown(0))
        {
            Vector3 v3_position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            v3_position.z = 0f;
            TouchIndicator.transform.position = v3_position;

            if (its_gaming)
            {
                if (anim_black.GetInteger("i_anim") <= 0)
                {
                    if (i_taps >= 1)
                    {
                        TouchIndicator.SetActive(true);
                    }
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            TouchIndicator.SetActive(false);
        }
    }
}
