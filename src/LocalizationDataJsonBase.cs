/*
 * Loads localization rows through ReadJson and builds a key-to-text dictionary when the
 * Localization singleton is constructed. It takes Zh for Chinese system languages and En for every
 * other language. GetLable then resolves keys to text, falling back to the key itself.
 */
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
		var dataJson = ReadJson.GetT<LocalizationDataJson>(JsonEnum.LocalizationDataJson.ToString());
		if (Application.systemLanguage == SystemLanguage.ChineseSimplified
		    || Application.systemLanguage == SystemLanguage.Chinese)
		{
			for (int i = 0; i < dataJson.Data.Length; i++) 
			{
                // A duplicate key logs an error and keeps the first row's text instead of throwing
                // from Dictionary.Add.
                if (language.ContainsKey(dataJson.Data[i].Key))
                {
                    Debug.LogError("Localization Same Key : " + dataJson.Data[i].Key);
                    continue;
                }
				language.Add (dataJson.Data [i].Key, dataJson.Data [i].Zh);
			}
		}
		else if (Application.systemLanguage == SystemLanguage.English)
		{
			for (int i = 0; i < dataJson.Data.Length; i++) 
			{
                if (language.ContainsKey(dataJson.Data[i].Key))
                {
                    Debug.LogError("Localization Same Key : " + dataJson.Data[i].Key);
                    continue;
                }
				language.Add (dataJson.Data [i].Key, dataJson.Data [i].En);
			}
		}
		else
		{
			for (int i = 0; i < dataJson.Data.Length; i++) 
			{
                if (language.ContainsKey(dataJson.Data[i].Key))
                {
                    Debug.LogError("Localization Same Key : " + dataJson.Data[i].Key);
                    continue;
                }
                language.Add (dataJson.Data [i].Key, dataJson.Data [i].En);
			}
		}
	}

	/// <summary>
	/// Literal backslash escapes become real line breaks. The \\r\\n pair is replaced first,
	/// because replacing \\n first would turn it into a backslash-r followed by a newline.
	/// </summary>
	public string GetLable(string key)
	{
		string result;

		if(language.TryGetValue(key, out result))
		{
			return result.Replace("\\r\\n", "\r\n").Replace("\\n", "\n");
		}
		return key;
	}

    /// <summary>
    /// Fills {0} in the stored text with obj, for example "Level {0}" with "3" gives "Level 3".
    /// Escapes are not converted here, and a missing key returns the key unformatted.
    /// </summary>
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
