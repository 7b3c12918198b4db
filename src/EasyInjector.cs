using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Holds the registered parts by their type and sets each [Inject] property of a target to the
/// part registered for the property's type.
/// </summary>
public class EasyInjector
{
    private static EasyInjector s_instance;

    public static EasyInjector Instance
    {
        get
        {
            if (s_instance == null)
                s_instance = new EasyInjector();
            return s_instance;
        }
    }

    private Dictionary<Type, object> m_dicInject = new Dictionary<Type, object>();

    public void AddInject(object obj)
    {
        m_dicInject[obj.GetType()] = obj;
    }

    public void Inject(object target)
    {
        foreach (var prop in target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            object obj;
            if (prop.IsDefined(typeof(Inject), true) && m_dicInject.TryGetValue(prop.PropertyType, out obj))
                prop.SetValue(target, obj);
        }
    }
}
