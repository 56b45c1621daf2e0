// Stand-in for the BepInEx mod loader's settings file.
using System;
using System.Globalization;
using System.IO;

namespace BepInEx.Configuration;

public class ConfigFile
{
    private readonly string[] lines;

    public ConfigFile(string path) => lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];

    // Gives the value saved as "Key = value" under "[Section]", else the default; writes nothing.
    public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
    {
        string current = null;
        foreach (string line in lines)
        {
            string[] pair = line.Split('=');
            if (line.StartsWith("[")) current = line.Trim('[', ']', ' ');
            else if (current == section && pair[0].Trim() == key)
                defaultValue = (T)Convert.ChangeType(pair[1], typeof(T), CultureInfo.InvariantCulture);
        }
        return new ConfigEntry<T> { Value = defaultValue };
    }
}

public class ConfigEntry<T>
{
    public T Value;
}
