/*
 * Holds the static config tables (events, options and results indexed by id) and the mutable game
 * state kept in a SmartMap under string keys. LoadData needs ConfigManager.LoadConfig first.
 * GameInitial seeds the state, and DataUpdate applies one tick of change when GameLogic's timer
 * calls it.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameData : MonoInjected
{
    [Inject]
    public ConfigManager cfgMgr { get; set; }

    private Dictionary<string, EventVO> dicEvent;
    private Dictionary<string, OptionVO> dicOption;
    private Dictionary<string, ResultVO> dicResult;
    private SmartMap dataMap;

    public void LoadData()
    {
        dicEvent = new Dictionary<string, EventVO>();
        var events = cfgMgr.GetDataByName<EventVO>("EventVO");
        foreach (var evt in events)
        {
            // Config lines are split on real newlines, so descriptions store a literal backslash-n
            // that formatDesc turns into a line break.
            evt.desc = formatDesc(evt.desc);
            dicEvent.Add(evt.id, evt);
        }

        dicOption = new Dictionary<string, OptionVO>();
        var options = cfgMgr.GetDataByName<OptionVO>("OptionVO");
        foreach (var opt in options)
        {
            opt.desc = formatDesc(opt.desc);
            dicOption.Add(opt.id, opt);
        }

        dicResult = new Dictionary<string, ResultVO>();
        var results = cfgMgr.GetDataByName<ResultVO>("ResultVO");
        foreach (var result in results)
        {
            dicResult.Add(result.id, result);
        }
    }

    public EventVO GetEvent(string eventID)
    {
        // Missing ids return null, which callers such as MainWin treat as nothing to show.
        if (!dicEvent.ContainsKey(eventID))
            return null;

        return dicEvent[eventID];
    }

    public OptionVO GetOption(string optionID)
    {
        if (!dicOption.ContainsKey(optionID))
            return null;

        return dicOption[optionID];
    }

    public ResultVO GetResult(string resultID)
    {
        if (!dicResult.ContainsKey(resultID))
            return null;

        return dicResult[resultID];
    }

    public string formatDesc(string desc)
    {
        return desc.Replace("\\n", "\n");
    }

    public void GameInitial()
    {
        dataMap = new SmartMap();
        dataMap.SetValue("food", 4500);
        // The UD entries are per-tick deltas that DataUpdate adds to food and energy.
        dataMap.SetValue("foodUD", -100);
        dataMap.SetValue("energy", 200000);
        dataMap.SetValue("energyUD", -153);
        dataMap.SetValue("tech", 38724);
        dataMap.SetValue("mood", -33);
    }

    public void DataUpdate()
    {
        var food = dataMap.GetValue<int>("food");
        // For example, food 4500 with foodUD -100 becomes 4400 on the first tick.
        var foodUd = dataMap.GetValue<int>("foodUD");
        dataMap.SetValue("food", food + foodUd);

        var energy = dataMap.GetValue<int>("energy");
        var energyUpDown = dataMap.GetValue<int>("energyUD");
        dataMap.SetValue("energy", energy + energyUpDown);

        var tech = dataMap.GetValue<int>("tech");
        // The integer Random.Range excludes its upper bound, so tech gains between 10 and 1999 per
        // tick.
        var techUpDown = Random.Range(10, 2000);
        dataMap.SetValue("tech", tech + techUpDown);
    }

    public T GetValue<T>(string key)
    {
        return dataMap.GetValue<T>(key);
    }

    public void SetValue(string key, object value)
    {
        dataMap.SetValue(key, value);
    }
}
