using System;
using System.IO;
using BepInEx.Unity.IL2CPP;
using Gear;
using PingEverything;
using Player;
using UnityEngine;
using Xunit;
using static AK.EVENTS;

// The game's stand-in is one static world, so the tests take turns in it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

public class PluginTests
{
    public PluginTests()
    {
        _ = Host.LoadOutput;
        // Colliders from other tests would sit in the rays' way.
        Physics.Colliders.Clear();
    }

    [Fact]
    public void LoadersAndLogsWriteThroughTheLoadersConsole()
    {
        foreach (var name in new[] { "FasterHacking", "ShotgunCenterFire" })
        {
            Assert.Contains($"[Message:{name}] Loading {name}\n[Message:{name}] Loaded {name}\n", Host.LoadOutput);
        }
        // Info goes out at the Message level and Verbose at Debug, under the source
        // Mibevo.PingEve.
        var logged = Host.Capture(() =>
        {
            Logs.Info(1);
            Logs.Verbose(2);
            Logs.Debug(3);
            Logs.Error(4);
        });
        Assert.Equal("[Message:Mibevo.PingEve] 1\n[Debug:Mibevo.PingEve] 2\n[Debug:Mibevo.PingEve] 3\n[Error:Mibevo.PingEve] 4\n", logged);
    }

    [Fact]
    public void HackingPausesEndATenthOfASecondAfterTheClock()
    {
        var grid = new HackingMinigame_TimingGrid();
        Clock.Time = 50f;
        grid.SetPuzzleLevel(1);
        // The game alone would give 51 here and 62 after the miss.
        Assert.Equal(Clock.Time + 0.1f, grid.GamePauseTimer);
        Clock.Time = 60f;
        grid.OnMiss();
        Assert.Equal(Clock.Time + 0.1f, grid.GamePauseTimer);
    }

    [Fact]
    public void BigPunchPlaysFirstPersonOnBothOverloads()
    {
        // Played is static and shared, so only this test's posts may be in it.
        AkSoundEngine.Played.Clear();
        AkSoundEnginePINVOKE.CSharp_PostEvent__SWIG_3(PLAYER_HIT_BY_STRIKER_BIG_PUNCH, 1);
        AkSoundEnginePINVOKE.CSharp_PostEvent__SWIG_5(PLAYER_HIT_BY_STRIKER_BIG_PUNCH, 1, 0);
        AkSoundEnginePINVOKE.CSharp_PostEvent__SWIG_3(7, 1);
        // 1001 plays as 1002 on both overloads; 7 plays as posted.
        uint firstPerson = PLAYER_HIT_BY_STRIKER_BIG_PUNCH_1ST_PERSON;
        Assert.Equal(new[] { firstPerson, firstPerson, 7u }, AkSoundEngine.Played);
    }

    [Fact]
    public void ShotgunPelletsHitTheCrosshairFromTheCamera()
    {
        var owner = new PlayerAgent();
        owner.FPSCamera.Position = new Vector3(0f, 1.6f, 0f);
        // Radius 0.2 puts the face at z 14.8, where all three pellets land, on the camera's line.
        Host.Thing("Target", new Vector3(0f, 1.6f, 15f)).GetComponent<Collider>().radius = 0.2f;
        var muzzle = new GameObject("Muzzle").transform;
        muzzle.position = new Vector3(0.3f, 1.3f, 0.5f);
        var shotgun = new Shotgun { Owner = owner, MuzzleAlign = muzzle };
        shotgun.Fire();
        Assert.All(shotgun.Hits, hit => Assert.Equal(new Vector3(0f, 1.6f, 14.8f), hit.point));

        // A cast with another align transform keeps its muzzle origin and passes 0.42 off the
        // target.
        var other = new Weapon.WeaponHitData { fireDir = owner.FPSCamera.Forward, maxRayDist = 50f };
        Assert.False(Weapon.CastWeaponRay(new GameObject("Other muzzle").transform, ref other, muzzle.position));
    }
}

internal static class Host
{
    // The four plug-ins, loaded once as the mod loader loads them, and what they printed.
    public static readonly string LoadOutput = Capture(() =>
    {
        foreach (BasePlugin plugin in new BasePlugin[]
        {
            new FasterHacking.Loader(), new GlobalPunch.GlobalPunchPlugin(), new PingEverything.EntryPoint(), new ShotgunCenterFire.Loader(),
        })
        {
            plugin.Load();
        }
    });

    public static GameObject Thing(string name, Vector3 position, int layer = 0)
    {
        var thing = new GameObject(name) { layer = layer };
        thing.transform.position = position;
        thing.AddComponent<Collider>();
        return thing;
    }

    public static string Capture(Action action)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }
}
