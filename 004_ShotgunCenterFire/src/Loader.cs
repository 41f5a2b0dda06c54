/*
 * BepInEx IL2CPP entry point that exposes the plugin log through the static Logger and then
 * installs the FirePatches prefixes. The hard dependency keeps the plugin from loading without the
 * gtfo-api plugin.
 */
using BepInEx.Unity.IL2CPP;
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;

// ReSharper disable InconsistentNaming

namespace ShotgunCenterFire;

[BepInPlugin(GUID, MODNAME, VERSION)]
[BepInDependency("dev.gtfomodding.gtfo-api", BepInDependency.DependencyFlags.HardDependency)]
public class Loader : BasePlugin
{
    public const string MODNAME = "ShotgunCenterFire";
    public const string AUTHOR = "SampleAuthor";
    public const string GUID = $"com.{AUTHOR}.{MODNAME}";
    public const string VERSION = "1.0.0";

    public static ManualLogSource Logger;

    public override void Load()
    {
        Logger = Log;
        Log.LogMessage($"Loading {MODNAME}");
        // PatchAll with a type argument applies only the Harmony attributes declared on
        // FirePatches.
        new Harmony(MODNAME).PatchAll(typeof(FirePatches));
        Log.LogMessage($"Loaded {MODNAME}");
    }
}
