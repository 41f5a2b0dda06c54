/*
 * BepInEx plugin entry point that, when loaded, keeps the plugin's log source in a static field
 * and applies the Harmony patches declared in HackingMinigamePatches.
 */
using BepInEx;
using BepInEx.Logging;
using BepInEx.Unity.IL2CPP;
using HarmonyLib;
using GTFO.API;
using FasterHacking;

namespace FasterHacking
{
    [BepInPlugin(GUID, MODNAME, VERSION)]
    [BepInDependency("dev.gtfomodding.gtfo-api", BepInDependency.DependencyFlags.HardDependency)]
    public class Loader : BasePlugin
    {
        public const string MODNAME = "FasterHacking";
        public const string AUTHOR = "Jalvora";
        public const string GUID = "com.Jalvora." + MODNAME;
        public const string VERSION = "1.0.0";

        /// <summary>
        /// Stays null until Load assigns it, so reading Logger before the plugin loads gives null.
        /// </summary>
        public static ManualLogSource Logger = null!;

        public override void Load()
        {
            Logger = Log;
            Log.LogMessage("Loading FasterHacking");
            // Passing the type makes PatchAll apply only the annotated methods in that one class.
            new Harmony(MODNAME).PatchAll(typeof(HackingMinigamePatches));
            Log.LogMessage("Loaded FasterHacking");
        }
    }
}
