/*
 * Data row for one result: id, description and effect list.
 */
using UnityEngine;

[System.Serializable]
public class ResultVO
{
    public string id;
    public string desc;
    public string[] effect;
}
