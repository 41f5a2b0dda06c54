// The host's part: loads the four plug-ins as the mod loader does, then plays a short scene of
// the game's stand-in for each and prints what the game did.
using System;
using BepInEx.Unity.IL2CPP;
using Enemies;
using Gear;
using Player;
using UnityEngine;
using static AK.EVENTS;

// The base constructor registers each log source first, so what Load logs reaches the console.
foreach (BasePlugin plugin in new BasePlugin[]
{
    new FasterHacking.Loader(), new GlobalPunch.GlobalPunchPlugin(), new PingEverything.EntryPoint(), new ShotgunCenterFire.Loader(),
})
{
    plugin.Load();
}

var grid = new HackingMinigame_TimingGrid();
// The game alone ends this pause at 11 s and the miss's at 22 s; the tests expect 10.1 and 20.1.
Clock.Time = 10f;
grid.SetPuzzleLevel(2);
Console.WriteLine($"Hacking hit at 10 s: pause until {grid.GamePauseTimer} s");
Clock.Time = 20f;
grid.OnMiss();
Console.WriteLine($"Hacking miss at 20 s: pause until {grid.GamePauseTimer} s");

AkSoundEnginePINVOKE.CSharp_PostEvent__SWIG_3(PLAYER_HIT_BY_STRIKER_BIG_PUNCH, 1);
AkSoundEnginePINVOKE.CSharp_PostEvent__SWIG_5(PLAYER_HIT_BY_STRIKER_BIG_PUNCH, 1, 0);
AkSoundEnginePINVOKE.CSharp_PostEvent__SWIG_3(7, 1);
Console.WriteLine($"Posted {PLAYER_HIT_BY_STRIKER_BIG_PUNCH} twice and 7: played {string.Join(", ", AkSoundEngine.Played)}");

var player = new LocalPlayerAgent();
var wall = Thing("wall", new Vector3(0f, 0f, 10f), 0);
var box = Thing("box", new Vector3(5f, 0f, 10f), LayerManager.LAYER_PING_TARGET);
box.AddComponent<PlayerPingTarget>().m_pingTargetStyle = GameData.eNavMarkerStyle.Pickup;
var scout = Thing("scout", new Vector3(-3f, 0f, 5f), LayerManager.LAYER_ENEMY);
scout.AddComponent<EnemyAgent>().Locomotion.CurrentStateEnum = ES_StateEnum.ScoutScreamStart;
var sky = new GameObject("sky");
sky.transform.position = new Vector3(0f, 10f, 0f);
InputMapper.PressedButtons.Add(InputAction.PingSomething);
// The scout comes twice: the tests expect a second ping one second later, at a marker still in
// focus, to clear it.
foreach (var at in new[] { wall, box, scout, scout, sky })
{
    Clock.Time += 1f;
    player.FPSCamera.Forward = at.transform.position.normalized;
    player.UpdateGlobalInput();
    Console.WriteLine($"Ping at the {at.name}: " + (GuiManager.PlayerMarkerVisible
        ? $"{GuiManager.PlayerMarkerStyle} marker at {GuiManager.PlayerMarkerPos}"
        : $"no marker, 'nothing to ping' cues: {GuiManager.CrosshairLayer.AngryPingCount}"));
}

var gunner = new PlayerAgent();
gunner.FPSCamera.Position = new Vector3(0f, 1.6f, 0f);
// Radius 0.2 puts the face at z 14.8; a ray straight ahead from the muzzle passes 0.42 off its
// centre and misses.
Thing("target", new Vector3(0f, 1.6f, 15f), 0).GetComponent<Collider>().radius = 0.2f;
var muzzle = new GameObject("muzzle").transform;
muzzle.position = new Vector3(0.3f, 1.3f, 0.5f);
var shotgun = new Shotgun { Owner = gunner, MuzzleAlign = muzzle };
shotgun.Fire();
foreach (var hit in shotgun.Hits)
{
    Console.WriteLine($"Pellet from the muzzle hit: {hit.collider?.name ?? "nothing"} at {hit.point}");
}

static GameObject Thing(string name, Vector3 position, int layer)
{
    var thing = new GameObject(name) { layer = layer };
    thing.transform.position = position;
    thing.AddComponent<Collider>();
    return thing;
}
