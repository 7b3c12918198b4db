using System.Collections.Generic;

/// <summary>
/// Values by key; a key never set reads as the type's default, e.g. 0 for an int.
/// </summary>
public class SmartMap
{
    private Dictionary<string, object> m_map = new Dictionary<string, object>();

    public T GetValue<T>(string key)
    {
        object value;
        if (!m_map.TryGetValue(key, out value))
            return default(T);

        return (T)value;
    }

    public void SetValue(string key, object value)
    {
        m_map[key] = value;
    }
}
