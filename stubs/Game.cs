// Stand-in for the game: the parts that the plug-ins patch or call, each doing its plain work so
// that a scene can run through them.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GameData;
using Player;
using UnityEngine;

public static class Clock
{
    public static float Time { get; set; }
}

public class HackingMinigame_TimingGrid
{
    public float GamePauseTimer;

    // The game's own pauses after a hit and after a miss.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetPuzzleLevel(int level) => GamePauseTimer = Clock.Time + 1f;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnMiss() => GamePauseTimer = Clock.Time + 2f;
}

// The sound engine, which records each event that it plays.
public static class AkSoundEngine
{
    public static readonly List<uint> Played = new();
}

public static class AkSoundEnginePINVOKE
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void CSharp_PostEvent__SWIG_3(uint jarg1, ulong jarg2) => AkSoundEngine.Played.Add(jarg1);

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void CSharp_PostEvent__SWIG_5(uint jarg1, ulong jarg2, uint jarg3) => AkSoundEngine.Played.Add(jarg1);
}

public static class LayerManager
{
    public const int LAYER_ENEMY = 1;
    public const int LAYER_PING_TARGET = 2;
    public const int MASK_DEFAULT = 1;
    public const int MASK_PING_TARGET = 1 << LAYER_PING_TARGET;
    public const int MASK_BULLETWEAPON_RAY = MASK_DEFAULT | 1 << LAYER_ENEMY;
}

public enum eFocusState
{
    FPS,
}

public enum InputAction
{
    PingSomething,
    AltCommand_Ping,
    MapOpen,
    MapClose,
    MenuToggle,
}

public static class FocusStateManager
{
    public static bool MapToggleAllowed = true;
    public static bool MenuToggleAllowed = true;
}

public static class InputMapper
{
    public static readonly HashSet<InputAction> PressedButtons = new();

    public static bool GetButtonDown(InputAction action, eFocusState focusState) => PressedButtons.Contains(action);
}

public interface iPlayerPingTarget
{
    eNavMarkerStyle PingTargetStyle { get; }
}

public class PlayerPingTarget : MonoBehaviour, iPlayerPingTarget
{
    public eNavMarkerStyle m_pingTargetStyle;

    public eNavMarkerStyle PingTargetStyle => m_pingTargetStyle;
}

public class CrosshairGuiLayer
{
    public int AngryPingCount;

    // Shows the "nothing to ping" cue.
    public void PopAngryPingIndicator() => AngryPingCount++;
}

public static class GuiManager
{
    public static CrosshairGuiLayer CrosshairLayer = new();
    public static bool PlayerMarkerVisible;
    public static Vector3 PlayerMarkerPos;
    public static eNavMarkerStyle PlayerMarkerStyle;

    public static bool PlayerMarkerIsVisibleAndInFocus(PlayerAgent player) =>
        PlayerMarkerVisible && Vector3.Dot((PlayerMarkerPos - player.CamPos).normalized, player.FPSCamera.Forward.normalized) > 0.99f;

    public static void AttemptSetPlayerPingStatus(PlayerAgent player, bool setActive, Vector3 pos, eNavMarkerStyle style)
    {
        PlayerMarkerVisible = setActive;
        PlayerMarkerPos = pos;
        PlayerMarkerStyle = style;
    }
}

public class Item
{
    public PlayerAgent Owner;
}

public class ItemEquippable : Item
{
    public Transform MuzzleAlign;
}

public static class Weapon
{
    public class WeaponHitData
    {
        public Vector3 fireDir;
        public float maxRayDist;
        public RaycastHit rayHit;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool CastWeaponRay(Transform alignTransform, ref WeaponHitData weaponRayData, Vector3 originPos,
        int altRayCastMask = -1)
    {
        return Physics.Raycast(originPos, weaponRayData.fireDir, out weaponRayData.rayHit, weaponRayData.maxRayDist,
            altRayCastMask, QueryTriggerInteraction.Ignore);
    }
}

namespace AK
{
    public static class EVENTS
    {
        public const uint PLAYER_HIT_BY_STRIKER_BIG_PUNCH = 1001;
        public const uint PLAYER_HIT_BY_STRIKER_BIG_PUNCH_1ST_PERSON = 1002;
    }
}

namespace Enemies
{
    public enum ES_StateEnum
    {
        Hibernate,
        ScoutScreamStart,
    }

    public class EnemyLocomotion
    {
        public ES_StateEnum CurrentStateEnum;
    }

    public class EnemyAgent : MonoBehaviour
    {
        public EnemyLocomotion Locomotion { get; } = new();
    }
}

namespace GameData
{
    public enum eNavMarkerStyle
    {
        Location,
        CompassPing,
        ScoutPing,
        Pickup,
    }
}

namespace Globals
{
    public static class Global
    {
        public static bool ForceAllowF12;
    }
}

namespace Player
{
    public class FPSCamera
    {
        public Vector3 Position;
        public Vector3 Forward = new(0f, 0f, 1f);

        // A point that the crosshair is on, far along the camera's line.
        public Vector3 CameraRayPos => Position + Forward * 1000f;
    }

    public class PlayerAgent
    {
        public FPSCamera FPSCamera = new();

        public Vector3 CamPos => FPSCamera.Position;
    }

    public class LocalPlayerAgent : PlayerAgent
    {
        public KeyCode m_ffKey1 = KeyCode.LeftControl;
        public KeyCode m_ffKey2 = KeyCode.F8;
        public eFocusState InputFilter;
        public iPlayerPingTarget m_pingTarget;
        public iPlayerPingTarget m_lastPingedTarget;
        public Vector3 m_pingPos;
        public float m_pingAgainTimer;
        public bool HandledGlobalInput;

        // The game's own handler of the global input, which here only notes that it ran.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateGlobalInput() => HandledGlobalInput = true;

        public void TriggerMarkerPing(iPlayerPingTarget target, GameObject gameObject, Vector3 pos) =>
            GuiManager.AttemptSetPlayerPingStatus(this, setActive: true, pos, target.PingTargetStyle);
    }
}

namespace Gear
{
    public class BulletWeapon : ItemEquippable
    {
    }

    public class Shotgun : BulletWeapon
    {
        public int PelletCount = 3;

        // What each pellet of the last shot hit: no collider where it hit nothing.
        public readonly List<RaycastHit> Hits = new();

        // Casts the pellets from the muzzle along the owner's camera forward.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Fire()
        {
            Hits.Clear();
            for (int i = 0; i < PelletCount; i++)
            {
                var data = new Weapon.WeaponHitData { fireDir = Owner.FPSCamera.Forward, maxRayDist = 50f };
                Weapon.CastWeaponRay(MuzzleAlign, ref data, MuzzleAlign.position);
                Hits.Add(data.rayHit);
            }
        }
    }
}
