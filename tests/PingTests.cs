using Enemies;
using GameData;
using Player;
using PingEverything;
using UnityEngine;
using Xunit;
using static Tests.Host;

namespace Tests;

public class PingTests
{
    private readonly LocalPlayerAgent player = new();

    // Each test starts a new scene: a player at the origin pressing ping at clock time 100.
    public PingTests()
    {
        // Reading LoadOutput loads and patches the four plug-ins once, before any ping.
        _ = Host.LoadOutput;
        // The world is static, so each test puts back what earlier ones changed.
        Physics.Colliders.Clear();
        Input.HeldKeys.Clear();
        Input.PressedKeys.Clear();
        InputMapper.PressedButtons.Clear();
        InputMapper.PressedButtons.Add(InputAction.PingSomething);
        GuiManager.PlayerMarkerVisible = false;
        GuiManager.CrosshairLayer = new();
        Patch_PlayerAgent.extdelay = 0f;
        Clock.Time = 100f;
    }

    private static GameObject Scout(string name, Vector3 position, ES_StateEnum state)
    {
        var scout = Thing(name, position, LayerManager.LAYER_ENEMY);
        scout.AddComponent<EnemyAgent>().Locomotion.CurrentStateEnum = state;
        // It lies on the same line from the origin, four times as far: (0, 0, 20) for a scout at
        // 5.
        Thing("Wall behind", position * 4f);
        return scout;
    }

    private void PingAt(GameObject thing)
    {
        player.FPSCamera.Forward = thing.transform.position.normalized;
        player.UpdateGlobalInput();
    }

    [Fact]
    public void SurfacePingMarksTheHitPoint()
    {
        var wall = Thing("Wall", new Vector3(0f, 0f, 10f));
        PingAt(wall);
        Assert.True(GuiManager.PlayerMarkerVisible);
        // The wall's centre is at 10 and its radius is 0.5, so the ray enters it at 9.5.
        Assert.Equal(new Vector3(0f, 0f, 9.5f), GuiManager.PlayerMarkerPos);
        Assert.Null(wall.GetComponent<PlayerPingTarget>());
        // The game's own handler did not run for this press.
        Assert.False(player.HandledGlobalInput);
    }

    [Theory]
    [InlineData("Scout", ES_StateEnum.ScoutScreamStart, eNavMarkerStyle.ScoutPing)]
    [InlineData("Shadow Scout", ES_StateEnum.ScoutScreamStart, eNavMarkerStyle.Location)]
    [InlineData("Scout", ES_StateEnum.Hibernate, eNavMarkerStyle.Location)]
    public void OnlyScreamingScoutsWithoutShadowGetScoutPing(string name, ES_StateEnum state, eNavMarkerStyle style)
    {
        var scout = Scout(name, new Vector3(0f, 0f, 5f), state);
        PingAt(scout);
        Assert.True(GuiManager.PlayerMarkerVisible);
        Assert.Equal(style, GuiManager.PlayerMarkerStyle);
        Assert.Null(scout.GetComponent<PlayerPingTarget>());
    }

    [Fact]
    public void CooldownHoldsScoutsAndSurfacesNotPingTargetsUntilTheClockGoesBack()
    {
        PingAt(Thing("Wall", new Vector3(0f, 0f, 10f)));
        var scout = Scout("Scout", new Vector3(5f, 0f, 0f), ES_StateEnum.ScoutScreamStart);
        var box = Thing("Box", new Vector3(0f, 0f, -10f), LayerManager.LAYER_PING_TARGET);
        box.AddComponent<PlayerPingTarget>().m_pingTargetStyle = eNavMarkerStyle.Pickup;
        // At 100.2 the scout gets only the cue, yet the box, a game ping target, is still marked.
        Clock.Time = 100.2f;
        PingAt(scout);
        Assert.Equal(1, GuiManager.CrosshairLayer.AngryPingCount);
        PingAt(box);
        Assert.Equal(eNavMarkerStyle.Pickup, GuiManager.PlayerMarkerStyle);

        // A clock earlier than the last ping, 97 after 100.2, ends the wait at once.
        Clock.Time = 97f;
        PingAt(Thing("Ceiling", new Vector3(0f, 10f, 0f)));
        Assert.Equal(new Vector3(0f, 9.5f, 0f), GuiManager.PlayerMarkerPos);
        Clock.Time = 94f;
        PingAt(scout);
        Assert.Equal(eNavMarkerStyle.ScoutPing, GuiManager.PlayerMarkerStyle);
    }

    [Fact]
    public void OtherInputsInTheSameFrameGoFirst()
    {
        var wall = Thing("Wall", new Vector3(0f, 0f, 10f));
        Input.HeldKeys.Add(player.m_ffKey1);
        foreach (var other in new[] { InputAction.MapOpen, InputAction.MapClose, InputAction.MenuToggle, InputAction.AltCommand_Ping })
        {
            InputMapper.PressedButtons.Add(other);
            PingAt(wall);
            InputMapper.PressedButtons.Remove(other);
        }
        // m_ffKey2 pressed while m_ffKey1 is held is the last of the inputs that take the frame
        // ahead of the ping.
        Input.PressedKeys.Add(player.m_ffKey2);
        PingAt(wall);
        Assert.False(GuiManager.PlayerMarkerVisible);
        Assert.True(player.HandledGlobalInput);
    }

    [Fact]
    public void MarkerInFocusIsClearedAndNothingToPingShowsTheCueOnce()
    {
        var wall = Thing("Wall", new Vector3(0f, 0f, 10f));
        PingAt(wall);
        Clock.Time = 101f;
        // A second later the marker is still in focus, so this clears it, with no cue.
        PingAt(wall);
        Assert.False(GuiManager.PlayerMarkerVisible);
        Assert.Equal(0, GuiManager.CrosshairLayer.AngryPingCount);

        var sky = new GameObject("Sky");
        sky.transform.position = new Vector3(0f, 10f, 0f);
        PingAt(sky);
        Assert.Equal(1, GuiManager.CrosshairLayer.AngryPingCount);

        // A plain surface that carries the game's own target is left to it.
        var target = wall.AddComponent<PlayerPingTarget>();
        PingAt(wall);
        Assert.Equal(2, GuiManager.CrosshairLayer.AngryPingCount);
        Assert.False(GuiManager.PlayerMarkerVisible);
        Assert.Same(target, wall.GetComponent<PlayerPingTarget>());
    }
}
