/*
 * Registers a BepInEx IL2CPP plugin whose Load creates a Harmony instance and applies this
 * assembly's attribute-declared patches.
 */
using BepInEx;
using HarmonyLib;
using BepInEx.Unity.IL2CPP;

namespace PingEverything;

[BepInPlugin("Mibevo.PingEverything", "PingEverything", "3.0.0")]
public class EntryPoint : BasePlugin
{
    private Harmony m_Harmony;

    public override void Load()
    {
        m_Harmony = new("Mibevo.PingEverything");

        m_Harmony.PatchAll();
    }
}
