/*
 * A row of the notice table; its desc is a text the notice board may show.
 */
using UnityEngine;

[System.Serializable]
public class NoticeVO
{
    public string id;
    public string desc;
}
