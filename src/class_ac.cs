/*
 * Serializable pairing of a name with a list of audio clips.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]public class class_ac
{
    public string s_name;
    public List<AudioClip> ac_list_clips = new List<AudioClip>();
}
