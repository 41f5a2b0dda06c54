/*
 * Harmony postfixes on the timing-grid hacking minigame that run after it sets a puzzle level or
 * handles a miss, and overwrite its pause timer to end 0.1 past the current clock time.
 */
using Enemies;
using GameData;
using HarmonyLib;

namespace FasterHacking
{
    internal class HackingMinigamePatches
    {
        [HarmonyPatch(typeof(HackingMinigame_TimingGrid), nameof(HackingMinigame_TimingGrid.SetPuzzleLevel))]
        [HarmonyPostfix]
        private static void OnHackingMinigameHit(HackingMinigame_TimingGrid __instance)
        {
            // This runs after the original method, so the value replaces any pause time that
            // method just set.
            __instance.GamePauseTimer = Clock.Time + 0.1f;
        }

        [HarmonyPatch(typeof(HackingMinigame_TimingGrid), nameof(HackingMinigame_TimingGrid.OnMiss))]
        [HarmonyPostfix]
        private static void OnHackingMinigameMiss(HackingMinigame_TimingGrid __instance)
        {
            __instance.GamePauseTimer = Clock.Time + 0.1f;
        }
    }
}
