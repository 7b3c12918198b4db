/*
 * A row of the EffectVO table: an id, a handler and string arguments.
 */
using UnityEngine;

[System.Serializable]
public class EffectVO
{
    public string id;
    //handler name
    public string effect;
    public string[] param;
}
