using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
/// <summary>
/// Keeps ints and objects by key, read from the save file when built; SaveAllData writes them all
/// back with each object's type.
/// </summary>
public class SaveManager
{
    private const string FILE_NAME = "save.json";
    private static SaveManager _instance;
    private static readonly JsonSerializerSettings _jsonSettings = new() { TypeNameHandling = TypeNameHandling.Auto };
    private Dictionary<string, object> _data = new();
    public static SaveManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SaveManager();
            }
            return _instance;
        }
    }
    private string FilePath => Path.Combine(Application.persistentDataPath, FILE_NAME);
    private SaveManager()
    {
        if (File.Exists(FilePath))
        {
            _data = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath), _jsonSettings);
        }
    }
    /// <summary>
    /// Returns 0 when the key was never saved.
    /// </summary>
    public int GetInt(string key) => _data.TryGetValue(key, out object value) ? Convert.ToInt32(value) : 0;
    public void SaveInt(string key, int value) => _data[key] = value;
    public bool HasKeyObject(string key) => _data.ContainsKey(key);
    public object GetObject(string key) => _data.TryGetValue(key, out object value) ? value : null;
    public void SaveObject(string key, object value) => _data[key] = value;
    public void SaveAllData() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(_data, _jsonSettings));
}
