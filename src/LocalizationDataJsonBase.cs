using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LocalizationDataJson : DataJsonBase<LocalizationData>
{
    public LocalizationDataJson()
    {
    }
}

[Serializable]
public class LocalizationData
{
    public string Key;
    public string En;
    public string Zh;
}


public class Localization : Singleton<Localization>
{
	Dictionary<string, string> language;
	public Localization ()
	{
		language = new Dictionary<string, string>();
		var jioJson = ReadJson.GetT<LocalizationDataJson>(JsonEnum.LocalizationDataJson.ToString());
		if (Application.systemLanguage == SystemLanguage.ChineseSimplified
		    || Application.systemLanguage == SystemLanguage.Chinese)
		{
			for (int i = 0; i < jioJson.Data.Length; i++) 
			{
                if (language.ContainsKey(jioJson.Data[i].Key))
                {
                    Debug.LogError("Localization Same Key : " + jioJson.Data[i].Key);
                    continue;
                }
				language.Add (jioJson.Data [i].Key, jioJson.Data [i].Zh);
			}
		}
		else if (Application.systemLanguage == SystemLanguage.English)
		{
			for (int i = 0; i < jioJson.Data.Length; i++) 
			{
                if (language.ContainsKey(jioJson.Data[i].Key))
                {
                    Debug.LogError("Localization Same Key : " + jioJson.Data[i].Key);
                    continue;
                }
				language.Add (jioJson.Data [i].Key, jioJson.Data [i].En);
			}
		}
		else
		{
			for (int i = 0; i < jioJson.Data.Length; i++) 
			{
                if (language.ContainsKey(jioJson.Data[i].Key))
                {
                    Debug.LogError("Localization Same Key : " + jioJson.Data[i].Key);
                    continue;
                }
                language.Add (jioJson.Data [i].Key, jioJson.Data [i].En);
			}
		}
	}

	public string GetLable(string key)
	{
		string result;

		if(language.TryGetValue(key, out result))
		{
			return result.Replace("\\r\\n", "\r\n").Replace("\\n", "\n");
		}
		return key;
	}

    public string GetLable(string key, string obj)
    {
        string result;

        if (language.TryGetValue(key, out result))
        {
            return string.Format(result, obj);
        }
        return key;
    }

}
