/*
 * Turns JSON text into typed objects for callers. Array text is split by hand into per-element
 * strings, and a top-level object is walked key by key through LitJson; each piece is then
 * deserialized with Unity's JsonUtility and handed to a caller-supplied action. Scalar helpers
 * return 0 for a missing node and parse its text otherwise.
 */
using System.Collections.Generic;
using LitJson;
using System;
using UnityEngine;


public class JsonUtils
{
    private static JsonData ParseJsonObjectToDic(string json)
    {
        try
        {
            // Returns null after logging when the text does not parse, and
            // ParseJsonObjectToInfoArray stops on that null.
            JsonData jd = JsonMapper.ToObject(json);
            return jd;
        }
        catch (Exception ex)
        {
            Debug.LogErrorFormat("JsonToDic Error:{0}", ex.Message);
        }
        return null;
    }

    /// <summary>
    /// 反序列化
    /// </summary>
    /// <param name="json"></param>
    /// <returns></returns>
    public static List<string> ParseToArray(string json)
    {
        // Only the exact text "[]" returns null; anything else must start and end with one bracket
        // each.
        if (json.Equals("[]"))
            return null;
        List<string> myList = new List<string>();
        json = json.Remove(0, 1);
        json = json.Remove(json.Length - 1, 1);
        while (true)
        {
            // The split is at commas outside nested brackets and strings: [{"x":1},{"y":2}] is
            // stripped to {"x":1},{"y":2}, the comma is found at 7, {"x":1} is taken and 8
            // characters removed, leaving {"y":2}.
            int comma = IndexOfTopLevelComma(json);
            if (comma != -1)
            {
                myList.Add(json.Substring(0, comma));
                json = json.Remove(0, comma + 1);
            }
            else
            {
                myList.Add(json);
                break;
            }
        }
        return myList;
    }

    private static int IndexOfTopLevelComma(string json)
    {
        int depth = 0;
        bool inString = false;
        for (int i = 0; i < json.Length; i++)
        {
            char c = json[i];
            if (inString)
            {
                if (c == '\\') i++;
                else if (c == '"') inString = false;
            }
            else if (c == '"') inString = true;
            else if (c == '{' || c == '[') depth++;
            else if (c == '}' || c == ']') depth--;
            else if (c == ',' && depth == 0) return i;
        }
        return -1;
    }

    public static int ParseJsonToInt(JsonData jd)
    {
        if (jd == null)
            return 0;
        // Parses the node's text, so non-integer text throws.
        return int.Parse(jd.ToString());
    }

    public static float ParseJsonToFloat(JsonData jd)
    {
        if (jd == null)
            return 0;
        return float.Parse(jd.ToString());
    }

    public static long ParseJsonToLong(JsonData jd)
    {
        if (jd == null)
            return 0;
        return long.Parse(jd.ToString());
    }

    public static T ParseJsonToObject<T>(JsonData jd)
    {
        return JsonUtility.FromJson<T>(jd.ToJson());
    }

    public static void ParseJsonToInfoArray<T>(string json, Action<T> action)
    {
        if (json.IsNullOrEmpty())
            return;
        List<string> list = ParseToArray(json);
        if (list == null)
            return;
        foreach (string s in list)
        {
            T t = JsonUtility.FromJson<T>(s);
            action(t);
        }
    }

    public static void ParseJsonObjectToInfoArray<T>(string json, Action<T> action)
    {
        if (json.IsNullOrEmpty())
            return;
        JsonData jd = ParseJsonObjectToDic(json);
        if (jd == null)
            return;
        foreach (string k in jd.Keys)
        {
            // Each value is re-serialized to JSON so JsonUtility can map it onto T; the keys
            // themselves are discarded.
            T t = JsonUtility.FromJson<T>(jd[k].ToJson());
            action(t);
        }
    }
}
