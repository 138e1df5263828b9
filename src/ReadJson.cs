/*
 * Loads a Resources text asset by name and parses it with JsonUtility.
 */
using UnityEngine;

public static class ReadJson
{
    public static T GetT<T>(string name)
    {
        TextAsset textAsset = Resources.Load<TextAsset>(name);
        return JsonUtility.FromJson<T>(textAsset.text);
    }
}
