/*
 * One bubble's content: body text, OK and No labels, and body font size.
 */
using UnityEngine;

[System.Serializable]public class class_txt_ok_no
{
    public string s_txt;
    public string OkText;
    public string NoText;
    public int i_size_txt;
}
