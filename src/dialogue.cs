/*
 * Runs one speech bubble. It attaches to a random child of its_controller, fills its body and
 * OK/No labels from a random class_txt_ok_no entry, then places, mirrors and tilts them before a
 * coroutine types the texts out. The Animator controls its lifetime through animation events that
 * count ticks, check the target and finally destroy the bubble. A small bubble marks its target's
 * name with "_dialogue" so no other bubble takes it. A big one moves the target in z and claims
 * controller focus, which the OK/No handlers release.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class dialogue : MonoBehaviour
{
    public List<Text> txt_list_txt_ok_no = new List<Text>();
    public List<class_txt_ok_no> class_list_txt_ok_no = new List<class_txt_ok_no>();
    public Animator anim;
    public int i_tiktok;
    public bool IsBig;

    public GameObject CurrentTarget;
    
    void Start()
    {
        int i_rand = 0;
        // No children means no target, so the bubble removes itself.
        if (its_controller.instance.transform.childCount == 0) {
            Destroy(gameObject);
        } else {
            i_rand = Random.Range(0, its_controller.instance.transform.childCount);
            CurrentTarget = its_controller.instance.transform.GetChild(i_rand).gameObject;

            if (!IsBig) {
                // Only single-character names other than "0" qualify; a marked name such as
                // "3_dialogue" is longer, so an occupied target makes the new bubble remove
                // itself.
                if (CurrentTarget.name.Length >= 2 || CurrentTarget.name == "0") {
                    Destroy(gameObject);
                    return;
                }
            }

            if (!IsBig) {
                CurrentTarget.name += "_dialogue";
            }

            Vector3 v_g_i_pos = CurrentTarget.transform.position;
            // Big bubbles move their target to z 5; every bubble sits at z 3, and
            // v_ae_destroy_self later sets a big bubble's target to z 10.
            v_g_i_pos.z = 5f;

            if (IsBig) {
                CurrentTarget.transform.position = v_g_i_pos;
            }

            v_g_i_pos.z = 3f;
            transform.position = v_g_i_pos;

            i_rand = Random.Range(0, class_list_txt_ok_no.Count);
            txt_list_txt_ok_no[0].text = class_list_txt_ok_no[i_rand].s_txt;
            txt_list_txt_ok_no[1].text = class_list_txt_ok_no[i_rand].OkText;
            txt_list_txt_ok_no[2].text = class_list_txt_ok_no[i_rand].NoText;
            txt_list_txt_ok_no[0].fontSize = class_list_txt_ok_no[i_rand].i_size_txt;

            i_rand = Random.Range(0, 2);
            if (i_rand == 0) {
                Vector2 v2_temp = txt_list_txt_ok_no[1].transform.localPosition;
                Vector2 v2_temp2 = txt_list_txt_ok_no[2].transform.localPosition;
                txt_list_txt_ok_no[1].transform.localPosition = v2_temp2;
                txt_list_txt_ok_no[2].transform.localPosition = v2_temp;
            }

            // Side from the target's x: at or below -5 gives 1, at or above 5 gives 2, otherwise
            // random 1 or 2 (upper bound exclusive).
            if (CurrentTarget.transform.position.x <= -5f) {
                i_rand = 1;
            } else if (CurrentTarget.transform.position.x >= 5f) {
                i_rand = 2;
            } else {
                i_rand = Random.Range(1, 3);
            }

            // Big bubbles claim focus, which v_focus_off releases with -1, and choose the side by
            // the sign of x alone, so x 0 gives side 1.
            if (IsBig) {
                its_controller.instance.v_dialogue_focus(1);

                if (CurrentTarget.transform.position.x <= 0f) {
                    i_rand = 1;
                } else {
                    i_rand = 2;
                }
            }

            // Side 1 gives all texts an x scale of -0.003 and side 2 gives 0.003; y is 0.003
            // either way.
            float f_x_scale = 0.003f;
            if (i_rand == 1) {
                f_x_scale *= -1f;
            }
            
            for (int i = 0; i < txt_list_txt_ok_no.Count; i++) {
                txt_list_txt_ok_no[i].transform.localScale = new Vector3(f_x_scale, 0.003f, 1f);
            }

            
            txt_list_txt_ok_no[0].transform.Rotate(0f, 0f, Random.Range(-5f, 5f));
            txt_list_txt_ok_no[1].transform.Rotate(0f, 0f, Random.Range(-10f, 10f));
            txt_list_txt_ok_no[2].transform.Rotate(0f, 0f, Random.Range(-10f, 10f));

            i_tiktok = 0;
            anim.SetBool("its_tf", true);
            anim.SetBool("its_big", IsBig);
            anim.SetInteger("i_anim", i_rand);

            StartCoroutine(iEnum_anim_type());
        }
    }
    
    /// <summary>
    /// Caches and blanks the three texts, waits 0.3 s, plays the dialogue sound, then appends one
    /// character to each every 0.01 s for 66 steps. A 4-character label finishes after 4 steps
    /// while the body continues, and anything past 66 characters is never shown.
    /// </summary>
    IEnumerator iEnum_anim_type()
    {
        List<string> s_list_txt_ok_no = new List<string>();
        s_list_txt_ok_no.Add(txt_list_txt_ok_no[0].text);
        s_list_txt_ok_no.Add(txt_list_txt_ok_no[1].text);
        s_list_txt_ok_no.Add(txt_list_txt_ok_no[2].text);
        

        txt_list_txt_ok_no[0].text = "";
        txt_list_txt_ok_no[1].text = "";
        txt_list_txt_ok_no[2].text = "";

        yield return new WaitForSeconds(0.3f);

        music_manager.instance.v_play("m_i_dialogues", false, 10);

        int i_max_length = 66;
        for (int i = 0; i < i_max_length; i++) {
            if (i < s_list_txt_ok_no[0].Length) {
                txt_list_txt_ok_no[0].text += s_list_txt_ok_no[0][i];
            }
            if (i < s_list_txt_ok_no[1].Length) {
                txt_list_txt_ok_no[1].text += s_list_txt_ok_no[1][i];
            }
            if (i < s_list_txt_ok_no[2].Length) {
                txt_list_txt_ok_no[2].text += s_list_txt_ok_no[2][i];
            }

            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Animation event: a small bubble starts its death animation on the fifth tick, while a big
    /// one stays until a button closes it.
    /// </summary>
    void v_ae_tiktok()
    {
        i_tiktok++;

        if (!IsBig && i_tiktok >= 5) {
                  anim.SetBool("its_death", true);
                  anim.SetBool("its_tf", false);
        }
    }

    /// <summary>
    /// Animation event: closes the bubble once its target object has been destroyed.
    /// </summary>
    void v_ae_chck_g_i()
    {
        if (CurrentTarget == null) {
            anim.SetBool("its_death", true);
            anim.SetBool("its_tf", false);
        }
    }

    /// <summary>
    /// Animation event: cuts the target name back to its first character, so "3_dialogue" becomes
    /// "3" and can be picked again, then destroys the bubble.
    /// </summary>
    void v_ae_destroy_self()
    {
        if (CurrentTarget != null) {
            CurrentTarget.name = CurrentTarget.name[0].ToString();
            if (IsBig) {
                Vector3 v = CurrentTarget.transform.position;
                v.z = 10f;
                CurrentTarget.transform.position = v;
            }
        }

        Destroy(gameObject);
    }

    void v_focus_off() {
        its_controller.instance.v_dialogue_focus(-1);
    }


    /// <summary>
    /// Press feedback: a click sound and a shrink by 1.1, which OnOkNoUp undoes by multiplying
    /// back.
    /// </summary>
    public void v_btns_ok_no_down(GameObject _g) {
        music_manager.instance.v_play("m_click_II", false, 10);

        _g.transform.localScale /= 1.1f;
    }

    public void OnOkNoUp(GameObject _g) {
        _g.transform.localScale *= 1.1f;
    }

    public void OnNoPressed() {
        v_focus_off();

        anim.SetBool("its_death", true);
        anim.SetBool("its_tf", false);
    }

    public void v_btns_no_quit() {
        PlayerPrefs.SetInt("pp_d_quit", 0);
    }

    public void v_btns_no_the_end() {
        its_controller.instance.v_start();
    }

    /// <summary>
    /// Advances the current level and raises the max only when current passes it: current 3 and max
    /// 3 become 4 and 4, while current 2 and max 5 become 3 and 5.
    /// </summary>
    public void v_btns_ok_win() {
        v_focus_off();

        // Level
        PlayerPrefs.SetInt("pp_lvls_current", PlayerPrefs.GetInt("pp_lvls_current") + 1);
        if (PlayerPrefs.GetInt("pp_lvls_current") > PlayerPrefs.GetInt("pp_lvls_max")) {
            PlayerPrefs.SetInt("pp_lvls_max", PlayerPrefs.GetInt("pp_lvls_max") + 1);
        }

        its_controller.instance.v_start();

        anim.SetBool("its_death", true);
        anim.SetBool("its_tf", false);
    }

    public void v_btns_ok_lose() {
        v_focus_off();

        its_controller.instance.v_start();
    }

    public void v_btns_ok_the_end() {
        v_focus_off();

        its_controller.instance.v_chck_update();
    }

    public void v_btns_ok_vote() {
        v_focus_off();

        its_controller.instance.v_vote();
    }

    public void v_btns_ok_quit() {
        v_focus_off();

        Application.Quit();
    }

    public void OnOkJeo() {
        v_focus_off();

        its_controller.instance.OpenJeoStore();
    }
}
