/*
 * Reads the whole file into a dictionary on first use and keeps it in memory; each SetString
 * rewrites the entire file from that dictionary, so memory and file stay the same.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Small named strings kept on the device across restarts, in LocalData.json under
/// persistentDataPath. Every change is written at once.
/// </summary>
public class LocalData : Singleton<LocalData>
{
    private Dictionary<string, string> values;

    private static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "LocalData.json"); }
    }

    private Dictionary<string, string> Values
    {
        get
        {
            // With no file yet this starts empty, and the first SetString creates the file.
            if (values == null)
            {
                values = File.Exists(FilePath)
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, string>();
            }
            return values;
        }
    }

    public string GetString(string key, string defaultValue)
    {
        string value;
        // A missing key gives defaultValue; a key stored with null gives null.
        return Values.TryGetValue(key, out value) ? value : defaultValue;
    }

    public void SetString(string key, string value)
    {
        Values[key] = value;
        File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
    }
}
