/*
 * Static helpers over PlayerPrefs: bools go in as 1 or 0 and read back true only for exactly 1,
 * and int arrays and dictionaries are flattened into one string each, so their elements must not
 * themselves contain ',' or ':'.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 本地存储 over PlayerPrefs. Arrays are kept as "1,2,3", dictionaries as "key:value,key:value".
/// </summary>
public static class SaveData
{
    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static bool GetBool(string key)
    {
        return PlayerPrefs.GetInt(key) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    /// <summary> "" when nothing is saved </summary>
    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static int[] GetIntArray(string key)
    {
        string text = PlayerPrefs.GetString(key);
        // An empty or missing string would split into one empty part that int.Parse rejects, so it
        // maps to an empty array; SetIntArray of an empty array writes "" and reads back as one.
        if (text.Length == 0)
            return new int[0];
        string[] parts = text.Split(',');
        int[] array = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
            array[i] = int.Parse(parts[i]);
        return array;
    }

    public static void SetIntArray(string key, int[] array)
    {
        PlayerPrefs.SetString(key, string.Join(",", array));
    }

    /// <summary> Keys and values come back as int where they read as one, else as string </summary>
    public static Dictionary<object, object> GetDictionary(string key)
    {
        Dictionary<object, object> dic = new Dictionary<object, object>();
        string text = PlayerPrefs.GetString(key);
        if (text.Length == 0)
            return dic;
        foreach (string pair in text.Split(','))
        {
            string[] kv = pair.Split(':');
            // Dictionary.Add throws on a repeated key. Each side is parsed on its own:
            // "3:abc,x:007" gives int 3 to "abc" and "x" to int 7, losing the leading zeros.
            dic.Add(Parse(kv[0]), Parse(kv[1]));
        }
        return dic;
    }

    public static void SetDictionary(string key, Dictionary<object, object> dic)
    {
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<object, object> kv in dic)
            pairs.Add(kv.Key + ":" + kv.Value);
        PlayerPrefs.SetString(key, string.Join(",", pairs));
    }

    static object Parse(string text)
    {
        int value;
        return int.TryParse(text, out value) ? (object)value : text;
    }

    public static void SaveAll()
    {
        // The setters change PlayerPrefs in memory; this writes them to disk.
        PlayerPrefs.Save();
    }
}
