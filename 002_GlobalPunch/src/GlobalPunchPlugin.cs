/*
 * Rewrites sound event IDs before the sound engine's post-event bindings receive them: a Harmony
 * prefix on two of those bindings replaces the striker big-punch event ID with the ID held in
 * GLOBAL_PUNCH_SOUND.
 */
using BepInEx;
using BepInEx.Unity.IL2CPP;
using HarmonyLib;

namespace GlobalPunch
{
    [BepInPlugin("dev.fendavex.gtfo.GlobalPunch", "GlobalPunch", "1.0.1")]
    [HarmonyPatch]
    public class GlobalPunchPlugin : BasePlugin
    {
        public static uint GLOBAL_PUNCH_SOUND = AK.EVENTS.PLAYER_HIT_BY_STRIKER_BIG_PUNCH_1ST_PERSON;

        public override void Load()
        {
            new Harmony("dev.fendavex.gtfo.GlobalPunch").PatchAll();
        }

        [HarmonyPrefix]
        [HarmonyPatch(typeof(AkSoundEnginePINVOKE), "CSharp_PostEvent__SWIG_5")]
        [HarmonyPatch(typeof(AkSoundEnginePINVOKE), "CSharp_PostEvent__SWIG_3")]
        static void PlaySoundEventFromID(ref uint jarg1)
        {
            if (jarg1 == AK.EVENTS.PLAYER_HIT_BY_STRIKER_BIG_PUNCH)
            {
                jarg1 = GLOBAL_PUNCH_SOUND;
            }
        }
    }
}
