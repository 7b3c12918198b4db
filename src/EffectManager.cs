/*
 * Runs data-driven effects. Initial indexes EffectVO rows by id and maps each handler name to a
 * method. CallEffect looks up a row and invokes its handler with the row's param array. Handlers
 * change GameData values, branch into further effects (IFThen, Check), or ask GameLogic to show an
 * event, so effects can chain. Initial needs the config loaded and must run before any CallEffect.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoInjected
{
    public delegate void EffFunc(string[] param);

    private Dictionary<string, EffectVO> dicEffect;
    private Dictionary<string, EffFunc> dicEffFunc;

    [Inject]
    public ConfigManager cfgMgr { get; set; }

    [Inject]
    public GameData m_data { get; set; }

    [Inject]
    public GameLogic gLogic { get; set; }

    public void Initial()
    {
        dicEffect = new Dictionary<string, EffectVO>();
        dicEffFunc = new Dictionary<string, EffFunc>();

        var dataArr = cfgMgr.GetDataByName<EffectVO>("EffectVO");
        foreach (var data in dataArr)
        {
            // Add throws on a duplicate effect id.
            dicEffect.Add(data.id, data);
        }

        dicEffFunc.Add("AddInt", AddInt);
        dicEffFunc.Add("SetBool", SetBool);
        dicEffFunc.Add("IFThen", IFThen);
        dicEffFunc.Add("Check", Check);
        dicEffFunc.Add("FireEvent", FireEvent);
    }

    public void CallEffect(string[] effects)
    {
        if (effects == null || effects.Length == 0)
            return;

        foreach (var eff in effects)
            CallEffect(eff);
    }

    public void CallEffect(string effID)
    {
        if (string.IsNullOrEmpty(effID))
            return;

        // An unknown id is logged and skipped instead of throwing.
        if (!dicEffect.ContainsKey(effID))
        {
            Debug.LogError("CallEffect Error " + effID);
            return;
        }

        var effectVO = dicEffect[effID];

        if(!dicEffFunc.ContainsKey(effectVO.effect))
        {
            Debug.LogError("CallEffectFunc Error " + effectVO.effect);
            return;
        }

        // Handlers run synchronously, so an effect triggered from a handler completes inside this
        // call.
        dicEffFunc[effectVO.effect](effectVO.param);
    }

    /// <summary>
    /// param[0] is a state key and param[1] an integer delta. For example, ["food","50"] with food
    /// at 4500 stores 4550; a non-numeric delta makes int.Parse throw.
    /// </summary>
    public void AddInt(string[] param)
    {
        string key = param[0];
        int value = int.Parse(param[1]);
        int oldValue = m_data.GetValue<int>(key);
        m_data.SetValue(key, oldValue + value);
    }

    public void SetBool(string[] param)
    {
        string key = param[0];
        bool value = bool.Parse(param[1]);
        m_data.SetValue(key, value);
    }

    /// <summary>
    /// Parameters are a key, an operator (Eq, Gt, Ls, GE, LE), an integer, and an effect id. An
    /// unrecognised operator leaves isMeet false, so nothing runs. For example,
    /// ["mood","Ls","0",id] with mood at -33 calls that id.
    /// </summary>
    public void IFThen(string[] param)
    {
        string key = param[0];
        string opt = param[1];
        int cmpValue = int.Parse(param[2]);
        string thenEffect = param[3];

        int value = m_data.GetValue<int>(key);
        bool isMeet = false;
        switch (opt)
        {
            case "Eq":
                isMeet = (value == cmpValue);
                break;
            case "Gt":
                isMeet = (value > cmpValue);
                break;
            case "Ls":
                isMeet = (value < cmpValue);
                break;
            case "GE":
                isMeet = (value >= cmpValue);
                break;
            case "LE":
                isMeet = (value <= cmpValue);
                break;
        }

        if(isMeet)
        {
            CallEffect(thenEffect);
        }
    }

    /// <summary>
    /// Reads a bool state value and calls param[1] when it is true, else param[2]; an empty id is
    /// ignored by CallEffect.
    /// </summary>
    public void Check(string[] param)
    {
        string chkKey = param[0];
        string effT = param[1];
        string effF = param[2];
        var condition = m_data.GetValue<bool>(chkKey);
        if(condition)
        {
            CallEffect(effT);
        }
        else
        {
            CallEffect(effF);
        }
    }

    public void FireEvent(string[] param)
    {
        string eventId = param[0];
        gLogic.FireEvent(eventId);
    }
}
