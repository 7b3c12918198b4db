using UnityEngine;

[System.Serializable]
public class EventVO
{
    public string id;
    public string title;
    public string desc;

    //seconds before the options open
    public float time;
    public string[] options;
}
