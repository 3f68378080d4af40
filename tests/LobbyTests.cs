using System.Text.RegularExpressions;

// The co-op lobby: open it, join, leave, go back, control-scheme switching.
public class LobbyTests
{
    /// <summary>
    /// Boot has reached the main menu by five seconds, and 0.1 s lets the lobby load before the
    /// first join.
    /// </summary>
    private static readonly string[] ToLobby = { "wait 5", "click MainMenuController StartMultiplayerLobby", "wait 0.1" };

    private static string[] Screens(params string[] commands) => Play.Screens(Play.Run(ToLobby.Concat(commands).ToArray()));

    /// <summary>
    /// The icon that is not named must show as off. An icon other than "controller" or "keyboard"
    /// expects both off.
    /// </summary>
    private static string Slot(int i, string colour, string icon) =>
        $@"PlayerBackground{i} .*\n    LobbySlot{i} .* image RGBA\({colour}, 1.00\)\n      ControllerIcon .*{(icon == "controller" ? "" : " off")}\n      KeyboardIcon .*{(icon == "keyboard" ? "" : " off")}\n";

    /// <summary>
    /// x is written with two decimals, so -6 matches "-6.00". Every boat sits at y -2 with no
    /// rotation.
    /// </summary>
    private static string Boat(int i, float x, string scheme, string colour) =>
        $@"Boat\(Clone\) \({x:0.00}, -2.00\) rot 0 .*player {i} scheme {scheme} map UI .*\n  Sail .*\n  Circle .* sprite RGBA\({colour}, 1.00\)";

    [Fact]
    public void OpeningTheLobbyEnablesJoiningButTheMainMenuDoesNot()
    {
        // This join is sent while the main menu is up and must not make a boat.
        string[] screens = Play.Screens(Play.Run("wait 5", "join Keyboard", "screen", "click MainMenuController StartMultiplayerLobby", "wait 0.1", "join Keyboard", "screen"));
        Assert.StartsWith("MainMenu", screens[0]);
        Assert.DoesNotContain("Boat(Clone)", screens[0]);
        Assert.StartsWith("MultiplayerLobby, time scale 1, state Lobby", screens[1]);
        // Player 0's boat is at x -6, and player 1's at -2 (see the next test).
        Assert.Matches(Boat(0, -6, "Keyboard", "0.00, 1.00, 0.00"), screens[1]);
    }

    [Fact]
    public void JoinedPlayersShowTheirSlotColourIconAndBoat()
    {
        string screen = Screens("join Keyboard", "join Gamepad", "wait 0.1", "screen")[0];
        Assert.Matches(Slot(0, "0.00, 1.00, 0.00", "keyboard"), screen);
        Assert.Matches(Slot(1, "0.00, 0.00, 1.00", "controller"), screen);
        Assert.DoesNotContain("PlayerBackground2", screen);
        Assert.Matches(Boat(0, -6, "Keyboard", "0.00, 1.00, 0.00"), screen);
        Assert.Matches(Boat(1, -2, "Gamepad", "0.00, 0.00, 1.00"), screen);
    }

    [Fact]
    public void ALeavingPlayersSlotIsTakenByTheNextJoin()
    {
        // Three players join, then player 1 leaves. The next join must refill slot 1, take slot
        // 1's colour and position, and not open slot 3.
        string[] screens = Screens("join Keyboard", "join Gamepad", "join Gamepad", "wait 0.1", "1 Cancel", "wait 0.1", "screen",
            "join Keyboard", "wait 0.1", "screen");
        Assert.DoesNotContain("PlayerBackground1", screens[0]);
        // The trailing space keeps this from matching player numbers that only start with 1.
        Assert.DoesNotContain("player 1 ", screens[0]);
        Assert.Contains("PlayerBackground2", screens[0]);
        Assert.Matches(Slot(1, "0.00, 0.00, 1.00", "keyboard"), screens[1]);
        Assert.Matches(Boat(1, -2, "Keyboard", "0.00, 0.00, 1.00"), screens[1]);
        Assert.DoesNotContain("PlayerBackground3", screens[1]);
    }

    [Fact]
    public void OnlyPlayerZeroGoesBackToTheMenu()
    {
        // Start from player 1 must not leave the lobby. Once the menu is back, a join must not
        // make a boat.
        string[] screens = Screens("join Keyboard", "join Gamepad", "wait 0.1", "1 Start", "wait 0.1", "screen", "0 Cancel", "wait 0.1", "screen", "join Keyboard", "screen");
        Assert.StartsWith("MultiplayerLobby, time scale 1, state Lobby", screens[0]);
        Assert.Contains("player 1 ", screens[0]);
        Assert.StartsWith("MainMenu, time scale 1, state MainMenu", screens[1]);
        Assert.DoesNotContain("Boat(Clone)", screens[1]);
        Assert.DoesNotContain("Boat(Clone)", screens[2]);
    }

    [Fact]
    public void MultiplayerStopsPlayerZerosSchemeSwitchingAndSinglePlayerAllowsIt()
    {
        string[] screens = Screens("join Keyboard", "click PlayerInputManagerController ToggleMultiplayer", "screen",
            "click PlayerInputManagerController ToggleSinglePlayer", "screen");
        Assert.Contains("player 0 scheme Keyboard map UI neverAutoSwitch True", screens[0]);
        Assert.Contains("player 0 scheme Keyboard map UI neverAutoSwitch False", screens[1]);
    }
}
