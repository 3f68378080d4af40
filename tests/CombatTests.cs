using System.Text.RegularExpressions;

// Fight a level through: aim, fire and reload, hits, ramming, enemy fire, sinking and the
// next level, victory, defeat, pause.
public class CombatTests
{
    private const string Fire = "sound CannonFire(Clone) plays";

    private static string Run(string[] start, params string[] commands) => Play.Run(start.Concat(commands).ToArray());

    private static string[] Press(int player, string action, string release = "0") => new[] { $"{player} {action} 1", $"{player} {action} {release}" };

    private static float[] Ys(string screen, string name) =>
        screen.Split('\n').Where(l => l.StartsWith(name)).Select(l => Play.Number(l, @"\(-?[\d.]+,")).ToArray();

    [Fact]
    public void AimingShowsTheDotsOnTheIslandOrAtFullRange()
    {
        string screen = Play.Screens(Run(Play.ToReady(), "0 LeftMouse 1", "0 RightMouse 1", "wait 3.8", "screen"))[0];
        float[] dots = Ys(screen, "AimingDot(Clone)").OrderBy(y => y).ToArray();
        Assert.Equal(4, dots.Length);
        Assert.All(dots.Take(2), y => Assert.InRange(y, -16.8f, -16.6f));
        Assert.All(dots.Skip(2), y => Assert.InRange(y, 1f, 2.1f));
    }

    [Fact]
    public void ABroadsideFiresOnceThenReloadsOverFourSeconds()
    {
        string output = Run(Play.ToReady("Gamepad"), "0 RightTrigger 0.5", "0 RightTrigger 0.1", "wait 3.7", "screen",
            "0 RightTrigger 0.5", "0 RightTrigger 0.1", "wait 2", "screen", "wait 2.2", "screen",
            "0 RightTrigger 0.5", "0 RightTrigger 0.1", "wait 3.5");
        string[] screens = Play.Screens(output);
        Assert.InRange(Play.Number(screens[0], "RightCannon .* slider"), 0f, 0.1f);
        Assert.Equal(2, Play.Count(screens[0], "velocity (0.00, 4.00)"));
        Assert.InRange(Play.Number(screens[1], "RightCannon .* slider"), 0.4f, 0.6f);
        Assert.Contains("RightCannon (0.00, 0.00) rot 0 slider 1.00/1", screens[2]);
        Assert.Equal(2, Play.Count(output, Fire));
        Assert.Equal(4, Play.Count(output, "particles CannonFireParticles(Clone) play"));
        Assert.Equal(1, Play.Count(output, "animator RightCannon triggers Reload"));
        Assert.Equal(2, Play.Count(output, "sound CannonReload(Clone) plays"));
        // The first broadside reaches the island; the second, fired once the boat has sailed past it, meets nothing.
        Assert.Equal(2, Play.Count(output, "sound CannonBallImpactGround(Clone) plays"));
        Assert.Equal(2, Play.Count(output, "sound CannonBallImpactWater(Clone) plays"));
    }

    [Fact]
    public void EachBallThatReachesAnEnemyTakesThirty()
    {
        string[] commands = Play.ToReady().Concat(Press(0, "LeftMouse")).Append("wait 3.6")
            .Concat(Enumerable.Repeat(new[] { "wait 0.02", "screen" }, 16).SelectMany(c => c)).ToArray();
        string output = Play.Run(commands);
        string[] bars = Play.Screens(output).Select(s => s.Split('\n').FirstOrDefault(l => l.Contains("HealthBar")) ?? "sunk").ToArray();
        int hit = Array.FindIndex(bars, b => b.Contains("slider 30.00/60"));
        Assert.True(hit > 0, string.Join("\n", bars));
        Assert.Contains("slider 60.00/60", bars[hit - 1]);
        Assert.Equal("sunk", bars.Last());
        Assert.Equal(2, Play.Count(output, "sound CannonBallImpactBoat(Clone) plays"));
        Assert.Equal(2, Play.Count(output, "particles BoatHitParticles(Clone) play"));
    }

    [Fact]
    public void RammingTheIslandHurtsAndShotsFiredFromInsideItPassThrough()
    {
        string output = Run(Play.ToGo(), "0 Move -1 0", "wait 3", "0 Move 0 0", "wait 2", "screen", "0 RightMouse 1", "0 RightMouse 0", "wait 3.5");
        string screen = Play.Screens(output)[0];
        Assert.Contains("sound BoatImpactBoat(Clone) plays", output);
        Assert.InRange(Play.Number(screen, "    Health .* slider"), 80f, 90f);
        // Fired from inside the island, the balls touch it only in their first, invincible frames.
        Assert.DoesNotContain("sound CannonBallImpactGround(Clone) plays", output);
        Assert.Equal(2, Play.Count(output, "sound CannonBallImpactWater(Clone) plays"));
    }

    [Fact]
    public void EnemiesThatCanShootFireAtAPlayerInTheirLine()
    {
        string output = Run(Play.ToReady(), Press(0, "LeftMouse").Concat(new[] { "wait 9", "screen", "wait 3.6" })
            .Concat(Enumerable.Repeat(new[] { "wait 0.05", "screen" }, 10).SelectMany(c => c)).ToArray());
        string[] screens = Play.Screens(output);
        Assert.StartsWith("Level2", screens[0]);
        Assert.Contains("Health (0.00, 0.00) rot 0 slider 100.00/100", screens[0]);
        Assert.Equal(3, Play.Count(output, Fire));
        Assert.Contains(screens.Skip(1), s => Regex.IsMatch(s, @"    Health .* slider (70|40|10)\.00/100"));
    }

    [Fact]
    public void ALevelGoesOnWhileAnyEnemyIsAfloat()
    {
        string[] screens = Play.Screens(Run(Play.ToReady("Keyboard", "Keyboard"),
            Press(0, "LeftMouse").Concat(new[] { "wait 5" }).Concat(Press(1, "RightMouse")).Concat(new[] { "wait 10", "screen" }).ToArray()));
        Assert.StartsWith("Level2, time scale 1", screens[0]);
        Assert.DoesNotContain("Enemy1", screens[0]);
        Assert.Contains("Enemy2", screens[0]);
    }

    [Fact]
    public void SinkingEveryEnemyLeadsThroughTheLevelsToVictory()
    {
        string output = Run(Play.ToReady("Keyboard", "Keyboard", "Gamepad", "Gamepad"), Press(0, "LeftMouse")
            .Append("wait 5").Append("screen").Concat(Press(1, "RightMouse")).Concat(Press(2, "RightTrigger"))
            .Append("wait 9").Append("screen").Concat(Press(0, "RightMouse")).Concat(Press(1, "LeftMouse"))
            .Append("wait 9").Append("screen").Concat(Press(2, "LeftTrigger")).Concat(Press(3, "RightTrigger")).Concat(Press(3, "LeftTrigger"))
            .Append("wait 9").Append("screen").ToArray());
        string[] screens = Play.Screens(output);
        for (int i = 0; i < 3; i++)
        {
            Assert.StartsWith($"Level{i + 2}, time scale 0, state Game", screens[i]);
            Assert.Contains("text \"Destroy All Enemies!\"", screens[i]);
        }
        Assert.Equal(4, Play.Count(output, "sound LevelWin plays"));
        Assert.Contains("Nice", output);
        Assert.StartsWith("MainMenu, time scale 1, state MainMenu", screens[3]);
        Assert.DoesNotContain("Boat(Clone)", screens[3]);
    }

    [Fact]
    public void WhenEveryPlayerHasSunkTheDefeatScreenStopsTimeUntilRestartOrQuit()
    {
        string[] screens = Play.Screens(Run(Play.ToReady(), Press(0, "LeftMouse").Concat(new[]
        {
            "wait 14", "screen", "click DefeatScreenController RestartLevel", "wait 3.6", "screen",
            "wait 6", "screen", "click DefeatScreenController QuitToMainMenu", "wait 0.1", "screen",
        }).ToArray()));
        Assert.StartsWith("Level2, time scale 0", screens[0]);
        Assert.Contains("DefeatPanel", screens[0]);
        Assert.StartsWith("Level2, time scale 0", screens[1]);
        Assert.DoesNotContain("DefeatPanel", screens[1]);
        Assert.Contains("text \"Ready?\"", screens[1]);
        Assert.True(Play.Number(screens[1], "    Health .* slider") > 0, screens[1]);
        Assert.Contains("DefeatPanel", screens[2]);
        Assert.StartsWith("MainMenu, time scale 1", screens[3]);
    }

    [Fact]
    public void OnlyThePlayerWhoPausedOrPlayerZeroCanResume()
    {
        string[] screens = Play.Screens(Run(Play.ToGo("Keyboard", "Keyboard", "Keyboard"),
            "1 Pause 1", "wait 0.1", "screen", "1 Pause 1", "wait 1.1", "2 Pause 1", "wait 0.1", "screen",
            "0 Pause 1", "wait 0.1", "screen", "wait 1", "2 Pause 1", "wait 1.1", "2 Pause 1", "wait 0.1", "screen",
            "1 Pause 1", "click PauseMenuScript RestartLevel", "wait 0.1", "screen", "click PauseMenuScript QuitToMainMenu", "wait 0.1", "screen"));
        Assert.StartsWith("Level1, time scale 0", screens[0]);
        Assert.Contains("PausePanel", screens[0]);
        Assert.Equal(3, Play.Count(screens[0], "map Pause"));
        Assert.StartsWith("Level1, time scale 0", screens[1]);
        Assert.StartsWith("Level1, time scale 1", screens[2]);
        Assert.DoesNotContain("PausePanel", screens[2]);
        Assert.Equal(3, Play.Count(screens[2], "map Player"));
        Assert.StartsWith("Level1, time scale 1", screens[3]);
        Assert.Contains("text \"Destroy All Enemies!\"", screens[4]);
        Assert.DoesNotContain("PausePanel", screens[4]);
        Assert.StartsWith("MainMenu", screens[5]);
    }

    [Fact]
    public void TheHudRefusesPlayerNumbersOutsideItsFourHuds()
    {
        string output = Run(Play.ToGo(), "click PlayerHudMasterController GetPlayerHudByIndex 4", "click PlayerHudMasterController GetPlayerHudByIndex -1",
            "click PlayerHudMasterController GetPlayerHudByIndex 3");
        Assert.Contains("PlayerHud index must be less than 4.. Actual Value: 4", output);
        Assert.Contains("PlayerHud index must be greater than 0.. Actual Value: -1", output);
        Assert.Equal(2, Play.Count(output, "PlayerHud index must"));
    }

    [Fact]
    public void AimingWhileReloadingHoldsFireUntilTheCannonsAreReady()
    {
        string output = Run(Play.ToReady(), Press(0, "RightMouse").Concat(new[]
        {
            "wait 3.8", "0 RightMouse 1", "wait 1", "0 RightMouse 0", "wait 0.1", "0 RightMouse 1", "wait 3.5", "screen", "0 RightMouse 0", "wait 0.1",
        }).ToArray());
        string screen = Play.Screens(output)[0];
        Assert.Equal(2, Play.Count(screen, "AimingDot(Clone)"));
        Assert.Equal(1, Play.Count(output.Substring(0, output.IndexOf("== scene")), Fire));
        Assert.Equal(2, Play.Count(output, Fire));
    }
}
