/*
 * Plays the game's sound effects through a small ring of audio sources and switches the background
 * music, both following the player's settings kept in PlayerPrefs. Awake registers the one
 * instance that other scripts reach through the static field, enables or disables the music source
 * from pp_settings_music and starts the music. v_play finds the named sound, gives one of its
 * clips to the next player in turn, and may vibrate.
 */
using System.Collections.Generic;  //  List<>
using UnityEngine;

public class music_manager : MonoBehaviour
{
    public static music_manager instance;

    [Header("components")]
    public Animator anim;
    public AudioSource MusicSource;

    public List<AudioSource> au_list_players = new List<AudioSource>();
    public List<class_ac> class_list_ac = new List<class_ac>();
    public int i_player;



    private void Awake()
    {
        instance = this;

        // A stored 0, which is also what GetInt returns for a key never set, means music on; any
        // other value means off.
        if (PlayerPrefs.GetInt("pp_settings_music") == 0)
        {
            MusicSource.enabled = true;
        }
        else
        {
            MusicSource.enabled = false;
        }

        v_background_music(true);
    }

    public void v_play(string _s_name, bool _its_random, int _i_vibrate)
    {
        if (PlayerPrefs.GetInt("pp_settings_sounds") == 1)
        {
            return;
        }



        // The index wraps around, so with four players the fifth sound reuses player 0 and may cut
        // off what it was playing.
        if (i_player >= au_list_players.Count)
        {
            i_player = 0;
        }



        var ac_list_clips = new List<AudioClip>();
        for (int i1 = 0; i1 < class_list_ac.Count; i1++)
        {
            if (_s_name == class_list_ac[i1].s_name)
            {
                ac_list_clips = class_list_ac[i1].ac_list_clips;
                break;
            }
        }
        if (ac_list_clips.Count == 0)
        {
            print("music_manager :" + _s_name + "its not exist :(");
            return;
        }



        // A sound with several clips plays one of them at random.
        au_list_players[i_player].clip = ac_list_clips[Random.Range(0, ac_list_clips.Count)];

        if (_its_random)
        {
            // The upper bound is exclusive, so a random sound plays about once in 11 calls, though
            // the player index still moves on.
            if (Random.Range(0, 11) == 0)
            {
                au_list_players[i_player].Play();
            }
        }
        else
        {
            au_list_players[i_player].Play();
        }

        i_player += 1;

        if (PlayerPrefs.GetInt("pp_settings_vibrate") == 0)
        {
            Vibration.vibrate(_i_vibrate);
        }
    }

    public void v_background_music(bool _its_tf)
    {
        anim.SetBool("its_tf", _its_tf);

        if (_its_tf)
        {
            if (PlayerPrefs.GetInt("pp_settings_music") == 0)
            {
                MusicSource.enabled = true;
                MusicSource.Play();
            }
        }
    }
}
