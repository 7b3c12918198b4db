/*
 * Data row for one option, filled from the OptionVO config table by field name.
 */
using UnityEngine;

[System.Serializable]
public class OptionVO
{
    public string id;
    public string desc;

    //for button
    public string name;
    public string head;
    public string next;
    public string[] results;
    public string[] effect;

    //for delay
    public float time;
    public float delay;
}
