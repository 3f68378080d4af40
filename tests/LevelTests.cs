// Start a level and sail it: countdown, spawn, HUD, steering and sail, wind, enemy boats.
public class LevelTests
{
    private static string[] Screens(string[] start, params string[] commands) => Play.Screens(Play.Run(start.Concat(commands).ToArray()));

    private static float Rotation(string line) => Play.Number(line, " rot");

    private static float Speed(string line) => MathF.Abs(Play.Number(line, @"velocity \("));

    [Fact]
    public void TheCountdownRunsInOrderWithTimeFrozenUntilGo()
    {
        string[] screens = Screens(Play.ToLevel("Keyboard", "Keyboard"), "wait 0.5", "screen", "join Gamepad", "wait 3", "screen", "wait 1", "screen",
            "wait 1", "screen", "wait 1", "screen", "wait 0.5", "screen", "wait 0.5", "screen");
        string[] texts = { "Destroy All Enemies!", "Ready?", "3", "2", "1", "Go!", "" };
        for (int i = 0; i < texts.Length; i++)
        {
            Assert.StartsWith($"Level1, time scale {(i < 6 ? 0 : 1)}, state Game", screens[i]);
            Assert.Contains($"Text (0.00, 0.00) rot 0 text \"{texts[i]}\"", screens[i]);
        }
        Assert.DoesNotContain("player 2 ", screens[1]);
    }

    [Fact]
    public void AtReadyPlayersStandAtTheirSpawnsWithTheirHudInTheirColour()
    {
        string screen = Screens(Play.ToLevel("Keyboard", "Keyboard"), "wait 3.5", "screen")[0];
        Assert.Contains("Boat(Clone) (-8.00, -4.00) rot 0 velocity (0.00, 0.00) player 0 scheme Keyboard map Player", screen);
        Assert.Contains("Boat(Clone) (-12.00, -8.00) rot 0 velocity (0.00, 0.00) player 1 scheme Keyboard map Player", screen);
        Assert.Contains("PlayerHud0 (0.00, 0.00) rot 0\n    Health (0.00, 0.00) rot 0 slider 100.00/100\n      Fill (0.00, 0.00) rot 0 image RGBA(0.00, 1.00, 0.00, 1.00)", screen);
        Assert.Contains("PlayerHud1 (0.00, 0.00) rot 0\n    Health (0.00, 0.00) rot 0 slider 100.00/100\n      Fill (0.00, 0.00) rot 0 image RGBA(0.00, 0.00, 1.00, 1.00)", screen);
        Assert.Matches(@"PlayerHud1 .*\n(.*\n){4}    Sail .* slider 1.00/1", screen);
        Assert.DoesNotContain("PlayerHud2", screen);
    }

    [Fact]
    public void SteeringTurnsTheBoatWhileHeldAndTheSailShortensToItsLimit()
    {
        string[] screens = Screens(Play.ToGo(), "0 Move 1 0", "wait 0.5", "screen", "0 Sail 0 -1", "wait 0.5", "0 Move 0 0", "screen",
            "wait 2", "screen", "0 Sail 0 1", "wait 2", "screen");
        float[] turns = screens.Select(s => Rotation(Play.Line(s, "Boat(Clone)"))).ToArray();
        Assert.InRange(turns[0], 10, 20);
        Assert.InRange(turns[1] - turns[0], 10, 20);
        Assert.Equal(turns[1], turns[2]);
        Assert.InRange(Play.Number(Play.Line(screens[1], "Sail"), "scale \\(1.00, 1.00,"), 0.5f, 0.9f);
        Assert.Contains("Sail (0.00, 0.00) rot 0 slider 0.01/1", screens[2]);
        Assert.Contains("scale (1.00, 1.00, 0.01)", Play.Line(screens[2], "Sail"));
        Assert.Contains("Sail (0.00, 0.00) rot 0 slider 1.00/1", screens[3]);
    }

    [Fact]
    public void TheWindDrivesBoatsFasterWithItBehindThem()
    {
        // Player 0 heads along -x: wind from 0 degrees blows against it, from 180 degrees behind it.
        string[] screens = Screens(Play.ToGo(), "click WindController SetWindDirection 0", "wait 8", "screen",
            "click WindController SetWindDirection 180", "wait 8", "screen");
        Assert.Contains("Wind (0.00, 0.00) rot 0", screens[0]);
        Assert.Contains("Wind (0.00, 0.00) rot 180", screens[1]);
        Assert.InRange(Speed(Play.Line(screens[0], "Boat(Clone)")), 1.9f, 2.1f);
        Assert.InRange(Speed(Play.Line(screens[1], "Boat(Clone)")), 3.9f, 4.1f);
    }

    [Fact]
    public void EnemiesShowFullUprightHealthAndOnlySteerOnceTimeRuns()
    {
        string[] screens = Screens(Play.ToLevel(), "wait 6", "screen", "wait 3", "screen");
        Assert.Contains("Enemy1 (-8.10, -6.00) rot 0 velocity (0.00, 0.00)", screens[0]);
        Assert.Contains("HealthBar (-8.10, -6.00) rot 0 slider 60.00/60", screens[0]);
        string enemy = Play.Line(screens[1], "Enemy1");
        Assert.DoesNotContain("Enemy1 (-8.10, -6.00)", enemy);
        Assert.NotEqual(0, Rotation(enemy));
        float bar = Rotation(Play.Line(screens[1], "HealthBar"));
        Assert.True(bar < 1 || bar > 359, $"health bar turned to {bar}");
        Assert.Contains("slider 60.00/60", Play.Line(screens[1], "HealthBar"));
    }

    [Fact]
    public void ABoundObjectTakesItsTargetsRotationPlusItsDelta()
    {
        var target = new UnityEngine.GameObject("Target");
        target.transform.rotation = UnityEngine.Quaternion.Euler(0, 0, 30);
        var bound = new UnityEngine.GameObject("Bound").AddComponent<RotationBindingScript>();
        UnityEngine.Engine.Set(bound, "target", target.transform);
        UnityEngine.Engine.Set(bound, "deltaZ", 10f);
        UnityEngine.Engine.RunFrame();
        Assert.Equal(40, bound.transform.rotation.eulerAngles.z, 0.01f);
    }
}
