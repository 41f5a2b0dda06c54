/*
 * Harmony prefixes make shotgun rays start at the owner's first-person camera and point toward the
 * camera's ray position. The Shotgun.Fire prefix saves the muzzle transform and owner in shared
 * static fields. The CastWeaponRay prefix then uses them to rewrite a matching ray's origin and
 * direction before the original method runs.
 */
using GameData;
using Gear;
using HarmonyLib;
using UnityEngine;

namespace ShotgunCenterFire;

class FirePatches
{
    private static Transform muzzleAlign;
    private static Player.PlayerAgent owner;

    [HarmonyPatch(typeof(Shotgun), nameof(Shotgun.Fire))]
    [HarmonyPrefix]
    private static void ShotgunFire(Shotgun __instance)
    {
        muzzleAlign = __instance.MuzzleAlign;
        owner = __instance.Owner;
    }

    [HarmonyPatch(typeof(Weapon), nameof(Weapon.CastWeaponRay),
        new[] { typeof(Transform), typeof(Weapon.WeaponHitData), typeof(Vector3), typeof(int) },
        new[] { ArgumentType.Normal, ArgumentType.Ref, ArgumentType.Normal, ArgumentType.Normal })]
    [HarmonyPrefix]
    private static void CastWeaponRay(Transform alignTransform, ref Weapon.WeaponHitData weaponRayData,
        ref Vector3 originPos)
    {
        // Rays aligned to the muzzle saved by the last Shotgun.Fire are changed; rays from other
        // transforms keep their own values.
        if (muzzleAlign != null && alignTransform == muzzleAlign)
        {
            originPos = owner.FPSCamera.Position;
            weaponRayData.fireDir = (owner.FPSCamera.CameraRayPos - originPos).normalized;
        }
    }
}
