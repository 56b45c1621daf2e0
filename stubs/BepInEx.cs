// Stand-in for the BepInEx mod loader.
using System;
using System.Reflection;
using BepInEx.Configuration;

namespace BepInEx;

/// <summary>
/// Name and version are dropped, unlike BepInEx, which keeps them.
/// </summary>
public class BepInPlugin : Attribute
{
    public readonly string Guid;

    public BepInPlugin(string guid, string name, string version) => Guid = guid;
}

public class BaseUnityPlugin : UnityEngine.MonoBehaviour
{
    public ConfigFile Config;
    protected LogSource Logger = new LogSource();

    protected BaseUnityPlugin() =>
        Config = new ConfigFile("BepInEx/config/" + GetType().GetCustomAttribute<BepInPlugin>().Guid + ".cfg");
}

public class LogSource
{
    public void LogInfo(object data) => Console.WriteLine(data);
}
