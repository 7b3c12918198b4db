/*
 * Reads every TextAsset under Resources/Config and splits each into lines of a key, a tab, and
 * JSON. The rows are kept in a dictionary per asset name and only deserialized when requested.
 * LoadConfig must run before GetDataByName, which returns all rows of one asset as objects of type
 * T.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;

public class GameDataInfo
{
    public string m_name;
    public string m_data;

    public GameDataInfo(string name, string data)
    {
        m_name = name;
        m_data = data;
    }
}

/// <summary>
/// Holds one row's JSON text and deserializes it on the first Get. It then drops the text, so the
/// first requested T is cached and any later Get uses an as-cast on that cached object.
/// </summary>
public class JsonDataVO
{
    private string m_json;
    private object m_data;

    public JsonDataVO(string json)
    {
        m_json = json;
    }

    public T Get<T>() where T : class
    {
        if (m_data == null)
        {
            m_data = JsonConvert.DeserializeObject<T>(m_json);
            m_json = null;
        }

        return m_data as T;
    }
}

public class ConfigManager : MonoBehaviour
{
    private List<GameDataInfo> m_gameRawData;
    private Dictionary<string, object> m_gameData;

    public void LoadConfig()
    {
        m_gameRawData = new List<GameDataInfo>();


        var rawArr = Resources.LoadAll<TextAsset>("Config");
        foreach (var raw in rawArr)
        {
            m_gameRawData.Add(new GameDataInfo(raw.name, raw.text));
        }
        deserializeData();
    }

    public List<T> GetDataByName<T>(string name) where T : class
    {
        // An unknown asset name yields null rather than an empty list.
        if (!m_gameData.ContainsKey(name))
            return null;

        var temp = new List<T>();
        var dicJson = m_gameData[name] as Dictionary<string, JsonDataVO>;
        foreach (var jsonData in dicJson.Values)
        {
            temp.Add(jsonData.Get<T>());
        }
        return temp;
    }

    private void deserializeData()
    {
        m_gameData = new Dictionary<string, object>();

        foreach (var data in m_gameRawData)
        {
            var dicData = new Dictionary<string, JsonDataVO>();
            var raw = FastSplitUtil.FSplit(data.m_data, "\n");

            for (int i = 0; i < raw.Length; i++)
            {
                if (string.IsNullOrEmpty(raw[i]))
                    continue;

                var oneLine = raw[i];
                // A line with no tab, such as a blank line saved with CRLF, is skipped too.
                int split = oneLine.IndexOf("\t");
                if (split < 0)
                    continue;
                string key = oneLine.Substring(0, split);
                string value = oneLine.Substring(split + 1);
                // A repeated key in one asset overwrites the earlier line.
                dicData[key] = new JsonDataVO(value);
            }

            // Asset names become table names, and Add throws if two loaded assets share a name.
            m_gameData.Add(data.m_name, dicData);
        }
    }
}
