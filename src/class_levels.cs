/*
 * Serializable level data: a tap count plus a list of integers.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]public class class_levels
{
    public int i_taps;
    public List<int> i_list_i = new List<int>();
}
