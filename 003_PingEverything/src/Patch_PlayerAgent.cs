/*
 * Harmony prefix that takes over ping-button handling in the local player's UpdateGlobalInput.
 * Returning true lets the original method run for the inputs it checks first. A ping press either
 * hides a visible, focused player marker or tries three forward raycasts in order until one pings:
 * a screaming scout within 11 m, an existing ping target within 40 m, then any default-layer
 * surface within 40 m. The first and third rays attach a PlayerPingTarget only for the ping and
 * then destroy it.
 */
using Enemies;
using GameData;
using HarmonyLib;
using Player;
using UnityEngine;

namespace PingEverything;

[HarmonyPatch(typeof(LocalPlayerAgent), nameof(LocalPlayerAgent.UpdateGlobalInput))]
static class Patch_PlayerAgent
{
    /// <summary>
    /// Static, so every agent shares it. The scout and surface rays are skipped until Clock.Time
    /// passes it. Each successful ping moves it 0.5 s ahead.
    /// </summary>
    public static float extdelay = 0;

    public static bool Prefix(LocalPlayerAgent __instance)
    {
        // These checks come before the ping check, so on a frame where any of them fires the
        // original method handles input, including any ping press.
        if (Input.GetKey(__instance.m_ffKey1) && Input.GetKeyDown(__instance.m_ffKey2))
        {
            return true;
        }
        if (FocusStateManager.MapToggleAllowed && InputMapper.GetButtonDown(InputAction.MapOpen, eFocusState.FPS))
        {
            return true;
        }
        if (FocusStateManager.MapToggleAllowed && InputMapper.GetButtonDown(InputAction.MapClose, eFocusState.FPS))
        {
            return true;
        }
        if ((Globals.Global.ForceAllowF12 || FocusStateManager.MenuToggleAllowed) && InputMapper.GetButtonDown(InputAction.MenuToggle, eFocusState.FPS))
        {
            return true;
        }
        if (InputMapper.GetButtonDown(InputAction.AltCommand_Ping, eFocusState.FPS))
        {
            return true;
        }
        if (InputMapper.GetButtonDown(InputAction.PingSomething, __instance.InputFilter))
        {
            if (GuiManager.PlayerMarkerIsVisibleAndInFocus(__instance))
            {
                GuiManager.AttemptSetPlayerPingStatus(__instance, setActive: false, Vector3.zero, eNavMarkerStyle.CompassPing);
            }
            else
            {
                RaycastHit rayHit;
                bool didPing = false;
                // Also passes when extdelay lies more than 3 s ahead of Clock.Time, which the 0.5
                // s delay cannot produce. For example, extdelay 100.5 with Clock.Time 10 passes.
                if (Clock.Time > extdelay || extdelay - Clock.Time > 3f)
                {
                    // The bullet-weapon mask lets the ray hit enemy bodies, and the EnemyAgent is
                    // looked up through the hit object's parents.
                    if (Physics.Raycast(__instance.CamPos, __instance.FPSCamera.Forward, out rayHit, 11f, LayerManager.MASK_BULLETWEAPON_RAY, QueryTriggerInteraction.Ignore))
                    {
                        var gameObject = rayHit.collider.transform.gameObject;
                        var agent = gameObject.GetComponentInParent<EnemyAgent>();
                        if (agent != null)
                        {
                            // Only enemies in ScoutScreamStart whose name lacks "Shadow" get a
                            // ScoutPing marker.
                            if (agent.Locomotion.CurrentStateEnum == ES_StateEnum.ScoutScreamStart && !agent.name.Contains("Shadow"))
                            {
                                var target = gameObject.AddComponent<PlayerPingTarget>();
                                target.m_pingTargetStyle = eNavMarkerStyle.ScoutPing;
                                __instance.m_pingTarget = gameObject.GetComponent<iPlayerPingTarget>();
                                __instance.m_pingPos = rayHit.point;
                                // A new target pings at once, but the same target pings again only
                                // after m_pingAgainTimer. If it was pinged at 10.0, a repeat at
                                // 10.3 fails, didPing stays false, and the next ray is tried.
                                if (__instance.m_pingTarget != null &&
                                    (__instance.m_pingTarget != __instance.m_lastPingedTarget || Clock.Time > __instance.m_pingAgainTimer))
                                {
                                    __instance.TriggerMarkerPing(__instance.m_pingTarget, rayHit.transform.gameObject, __instance.m_pingPos);
                                    __instance.m_pingAgainTimer = Clock.Time + 0.5f;
                                    __instance.m_lastPingedTarget = __instance.m_pingTarget;
                                    didPing = true;
                                    extdelay = Clock.Time + 0.5f;
                                }
                                // Unity's Destroy takes effect at the end of the frame, after
                                // TriggerMarkerPing has used the component.
                                UnityEngine.Object.Destroy(gameObject.GetComponent<PlayerPingTarget>());
                            }
                        }
                    }
                }
                if (!didPing)
                {
                    // This ray is not gated by extdelay, so objects that already carry ping
                    // targets can still be pinged while the other rays wait.
                    if (Physics.Raycast(__instance.CamPos, __instance.FPSCamera.Forward, out rayHit, 40f, LayerManager.MASK_PING_TARGET, QueryTriggerInteraction.Ignore))
                    {
                        __instance.m_pingTarget = rayHit.collider.GetComponentInChildren<iPlayerPingTarget>();
                        __instance.m_pingPos = rayHit.point;
                        if (__instance.m_pingTarget != null && (__instance.m_pingTarget != __instance.m_lastPingedTarget || Clock.Time > __instance.m_pingAgainTimer))
                        {
                            didPing = true;
                            __instance.TriggerMarkerPing(__instance.m_pingTarget, rayHit.transform.gameObject, __instance.m_pingPos);
                            __instance.m_pingAgainTimer = Clock.Time + 0.5f;
                            __instance.m_lastPingedTarget = __instance.m_pingTarget;
                            extdelay = Clock.Time + 0.5f;
                        }
                    }
                }
                if (!didPing && (Clock.Time > extdelay || extdelay - Clock.Time > 3f))
                {
                    if (Physics.Raycast(__instance.CamPos, __instance.FPSCamera.Forward, out rayHit, 40f, LayerManager.MASK_DEFAULT, QueryTriggerInteraction.Ignore))
                    {
                        var gameObject = rayHit.collider.transform.gameObject;
                        // Objects that already have a PlayerPingTarget are left alone, so the
                        // Destroy below only removes the one added here.
                        var hadpingtarget = gameObject.GetComponent<PlayerPingTarget>() != null;
                        if (!hadpingtarget)
                        {
                            gameObject.AddComponent<PlayerPingTarget>();
                            __instance.m_pingTarget = gameObject.GetComponent<iPlayerPingTarget>();
                            __instance.m_pingPos = rayHit.point;
                            if (__instance.m_pingTarget != null &&
                                  (__instance.m_pingTarget != __instance.m_lastPingedTarget || Clock.Time > __instance.m_pingAgainTimer))
                            {
                                __instance.TriggerMarkerPing(__instance.m_pingTarget, rayHit.transform.gameObject, __instance.m_pingPos);
                                __instance.m_pingAgainTimer = Clock.Time + 0.5f;
                                __instance.m_lastPingedTarget = __instance.m_pingTarget;
                                didPing = true;
                                extdelay = Clock.Time + 0.5f;
                            }
                            UnityEngine.Object.Destroy(gameObject.GetComponent<PlayerPingTarget>());
                        }
                    }
                }
                // Gives feedback when no ray produced a ping, including when the timers blocked
                // them.
                if (!didPing) GuiManager.CrosshairLayer.PopAngryPingIndicator();
            }
            // Returning false makes Harmony skip the whole original method for this frame, not
            // only its ping handling.
            return false;
        }
        return true;
    }
}
