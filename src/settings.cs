/*
 * Saves the music, sound, vibration and display-mode choices in PlayerPrefs and shows them through
 * mute overlays, a mode icon and a night overlay. Awake restores all of this from the saved
 * values. Each button handler then flips or cycles one key and updates its visuals. The settings
 * button slides the option buttons in or out one after another, using two coroutines that share
 * the its_tf animator flag, and an opened panel closes itself after five seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class settings : MonoBehaviour
{
    public List<Animator> anim_list_music_sounds_vibrate_daynight = new List<Animator>();
    public List<Sprite> sp_list_daynight_day_night = new List<Sprite>();

    /// <summary>
    /// Set in Awake so other scripts can reach the panel; a later instance overwrites it.
    /// </summary>
    public static settings instance;
	public GameObject g_night;


    public GameObject g_music_mute;
    public GameObject g_sounds_mute;
    public GameObject g_vibrate_mute;
    public Image img_daynight;

    Coroutine co_on;
    Coroutine co_off;

    void Awake()
    {
        instance=this;
        // A saved 1 means muted and shows the overlay; a missing key reads as 0, so everything
        // starts switched on.
        if(PlayerPrefs.GetInt("pp_settings_music")==0)
        {
            g_music_mute.SetActive(false);
        }
        else
        {
            g_music_mute.SetActive(true);
        }
        if(PlayerPrefs.GetInt("pp_settings_sounds")==0)
        {
            g_sounds_mute.SetActive(false);
        }
        else
        {
            g_sounds_mute.SetActive(true);
        }
        if(PlayerPrefs.GetInt("pp_settings_vibrate")==0)
        {
            g_vibrate_mute.SetActive(false);
        }
        else
        {
            g_vibrate_mute.SetActive(true);
        }
        // The saved mode (0 to 2) indexes the list directly, so it needs at least three sprites in
        // auto, day, night order.
        img_daynight.sprite=sp_list_daynight_day_night[PlayerPrefs.GetInt("pp_settings_daynight")];
        // Applies the clock-based night overlay, which acts only when the saved mode is auto.
        v_tiktok();
    }
    public void v_btns_down(GameObject _g)
    {
        // Shrinks the pressed button to 90% as press feedback; ReleaseButton restores full size.
        _g.transform.localScale=new Vector3(0.9f,0.9f,1);
        music_manager.instance.v_play("m_click",false,10);
    }
    public void ReleaseButton(GameObject _g)
    {
        _g.transform.localScale=new Vector3(1,1,1);
    }
    public void v_btns_settings()
    {
        // The first animator's flag stands for the whole list: true means the panel is open, so
        // this press closes it.
        if(anim_list_music_sounds_vibrate_daynight[0].GetBool("its_tf"))
        {
            // Stopping the opener also cancels its pending five-second auto close.
            if(co_on!=null) StopCoroutine(co_on);
            co_off=StartCoroutine(iEnum_off());
        }
        else
        {
            if(co_off!=null) StopCoroutine(co_off);
            co_on=StartCoroutine(iEnum_on());
        }


    }
    IEnumerator iEnum_on()
    {
        // Each animator starts 0.1 s after the previous one, so four buttons take 0.4 s to open.
        for(int i=0;i<anim_list_music_sounds_vibrate_daynight.Count;i++)
        {
            anim_list_music_sounds_vibrate_daynight[i].SetBool("its_tf",true);
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(5);
        // Auto close runs after 5 s unless a press stopped this coroutine first.
        co_off=StartCoroutine(iEnum_off());
    }
    IEnumerator iEnum_off()
    {
        for(int i=0;i<anim_list_music_sounds_vibrate_daynight.Count;i++)
        {
            anim_list_music_sounds_vibrate_daynight[i].SetBool("its_tf",false);
            yield return new WaitForSeconds(0.1f);
        }
    }
    public void v_btns_music()
    {
        // Toggles between 0 (playing) and 1 (muted) and tells the music manager to stop or resume
        // background music.
        if(PlayerPrefs.GetInt("pp_settings_music")==0)
        {
            PlayerPrefs.SetInt("pp_settings_music",1);
            g_music_mute.SetActive(true);
            music_manager.instance.v_background_music(false);
        }
        else
        {
            PlayerPrefs.SetInt("pp_settings_music",0);
            g_music_mute.SetActive(false);
            music_manager.instance.v_background_music(true);
        }

    }
    public void v_btns_sounds()
    {
        // Only the saved flag and the overlay change here; nothing is silenced directly.
        if(PlayerPrefs.GetInt("pp_settings_sounds")==0)
        {
            PlayerPrefs.SetInt("pp_settings_sounds",1);
            g_sounds_mute.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("pp_settings_sounds",0);
            g_sounds_mute.SetActive(false);
        }
    }
    public void v_btns_vibrate()
    {
        if(PlayerPrefs.GetInt("pp_settings_vibrate")==0)
        {
            PlayerPrefs.SetInt("pp_settings_vibrate",1);
            g_vibrate_mute.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("pp_settings_vibrate",0);
            g_vibrate_mute.SetActive(false);
        }
    }

    public void v_btns_daynight()
    {
        // Cycles 0→1→2→0: from night (2) the increment gives 3, which wraps to 0.
        PlayerPrefs.SetInt("pp_settings_daynight",PlayerPrefs.GetInt("pp_settings_daynight")+1);
        if(PlayerPrefs.GetInt("pp_settings_daynight")>2)
        {
            PlayerPrefs.SetInt("pp_settings_daynight",0);
        }
        //0 auto // 1 day // 2 night
        if(PlayerPrefs.GetInt("pp_settings_daynight")==2)
        {
            // Only night forces the overlay on; auto runs its clock check through v_tiktok.
            g_night.SetActive(true);
        }
        else
        {
            g_night.SetActive(false);
            v_tiktok();
        }
        img_daynight.sprite=sp_list_daynight_day_night[PlayerPrefs.GetInt("pp_settings_daynight")];
    }

    public void v_tiktok()
    {
        if(PlayerPrefs.GetInt("pp_settings_daynight")==0)
        {
            // Night spans 21:00 to 06:59 because Hour<=6 covers the whole of hour 6, so 06:45
            // counts as night and 07:00 as day.
            if(DateTime.Now.Hour>=21 || DateTime.Now.Hour<=6)
            {
                g_night.SetActive(true);
            }
            else
            {
                g_night.SetActive(false);
            }
        }
    }
}
