using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One live component per type name, shared across scene loads.
/// </summary>
public class Singleton
{
    private static Dictionary<string, MonoBehaviour> instances = new Dictionary<string, MonoBehaviour>();

    public static MonoBehaviour getInstance(string name)
    {
        MonoBehaviour instance;
        // A destroyed component equals null, so one lost with its scene is looked up again.
        if (instances.TryGetValue(name, out instance) && instance != null)
        {
            return instance;
        }
        System.Type type = System.Type.GetType(name);
        instance = Object.FindObjectOfType(type) as MonoBehaviour;
        if (instance == null)
        {
            GameObject go = new GameObject(name);
            instance = go.AddComponent(type) as MonoBehaviour;
            Object.DontDestroyOnLoad(go);
        }
        instances[name] = instance;
        return instance;
    }

    public static void RemoveInstance(string name)
    {
        MonoBehaviour instance;
        if (instances.TryGetValue(name, out instance))
        {
            Object.Destroy(instance.gameObject);
            instances.Remove(name);
        }
    }
}
