/*
 * Loads comma-separated tables from StreamingAssets into typed lists and caches them per element
 * type. LoadConfig reads the file in a coroutine, turns each row into a column-name dictionary,
 * and passes the rows through JSON so Newtonsoft maps the columns onto the members of T. GetConfig
 * and GetAllConfig read only the cache, so they return default or an empty list until a LoadConfig
 * for that type has completed.
 */
using UnityEngine;
using Newtonsoft.Json;

using System;
using System.Collections;
using System.Collections.Generic;

public class ConfigUtil : MonoBehaviour
{

    /// <summary>
    /// Keyed by element type alone, so a second LoadConfig with the same T gets the first cached
    /// list, whatever file it names.
    /// </summary>
    private static Dictionary<Type, object> cacheDict = new Dictionary<Type, object>();

    private static ConfigUtil instance;

    public static ConfigUtil Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public static T GetConfig<T>(int index)
    {
        Type type = typeof(T);

        if (cacheDict.ContainsKey(type))
        {
            List<T> configs = GetAllConfig<T>();
            if (index < configs.Count)
            {
                return configs[index];
            }

        }

        return default(T);
    }

    public static List<T> GetAllConfig<T>()
    {
        Type type = typeof(T);

        if (cacheDict.ContainsKey(type))
        {
            object obj = cacheDict[type];
            return (List<T>)obj;
        }

        return new List<T>();
    }

    private static string GetPath(string name)
    {
        string path = string.Empty;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                path = Application.streamingAssetsPath + "/" + name;
                break;
            default:
                path = "file://" + Application.streamingAssetsPath + "/" + name;
                break;
        }
        return path;
    }

    public void LoadConfig<T>(string name, Action<List<T>> action)
    {
        Type type = typeof(T);

        if (cacheDict.ContainsKey(type))
        {
            object obj = cacheDict[type];
            action((List<T>)obj);
        }
        else
        {
            LoadLines(GetPath(name), (string[] fileData) =>
            {
                List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
                string[] names = fileData[1].Split(',');
                for (int i = 2; i < fileData.Length; i++)
                {
                    string[] values = fileData[i].Split(',');
                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    for (int j = 0; j < values.Length; j++)
                    {
                        // Empty cells are left out, so those members keep their defaults; for
                        // header "id,name", the row "1," gives only {"id":"1"}.
                        if (!values[j].Equals(string.Empty))
                        {
                            dictionary[names[j]] = values[j];
                        }
                    }
                    if (dictionary.Count != 0)
                    {
                        rows.Add(dictionary);
                    }
                }

                if (rows != null)
                {
                    // The cell values stay strings in the JSON, so Newtonsoft has to convert them
                    // to the member types of T.
                    string result = JsonConvert.SerializeObject(rows);
                    List<T> configs = JsonConvert.DeserializeObject<List<T>>(result);
                    cacheDict[typeof(T)] = configs;
                    action(configs);
                }

            });
        }
    }

    private void LoadLines(string path, Action<string[]> action)
    {
        StartCoroutine(LoadText(path, (string text) =>
        {
            action(text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
        }));
    }

    private IEnumerator LoadText(string path, Action<string> action)
    {
        var www = new WWW(path);
        yield return www;

        // On a load error only a log is written, and the callback is never called.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
        }
        else
        {
            action(www.text);
        }
        www.Dispose();

    }


}
