// Stand-in for the mod loader (BepInEx 6 IL2CPP): the plug-in attributes, the plug-in base class,
// and log sources that reach the console listener once registered.
using System;
using System.Collections.Generic;
using System.Reflection;
using BepInEx.Logging;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        public string Name { get; }

        public BepInPlugin(string guid, string name, string version) => Name = name;
    }

    public class BepInDependency : Attribute
    {
        public enum DependencyFlags
        {
            HardDependency = 1,
        }

        public BepInDependency(string guid, DependencyFlags flags)
        {
        }
    }
}

namespace BepInEx.Unity.IL2CPP
{
    public abstract class BasePlugin
    {
        public ManualLogSource Log { get; }

        // As the loader does: a log source named after the plug-in, registered.
        protected BasePlugin()
        {
            Log = new ManualLogSource(GetType().GetCustomAttribute<BepInPlugin>().Name);
            Logger.Sources.Add(Log);
        }

        public abstract void Load();
    }
}

namespace BepInEx.Logging
{
    public static class Logger
    {
        public static List<ManualLogSource> Sources { get; } = new();
    }

    public class ManualLogSource
    {
        private readonly string sourceName;

        public ManualLogSource(string sourceName) => this.sourceName = sourceName;

        public void LogMessage(object data) => Log("Message", data);

        public void LogDebug(object data) => Log("Debug", data);

        public void LogError(object data) => Log("Error", data);

        // The console listener hears only the sources registered in Logger.Sources.
        private void Log(string level, object data)
        {
            if (Logger.Sources.Contains(this))
            {
                Console.WriteLine($"[{level}:{sourceName}] {data}");
            }
        }
    }
}
