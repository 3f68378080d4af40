// Boot, loading screen, main menu, its sound and menus, quit.
public class MenuTests
{
    [Fact]
    public void BootShowsTheLoadingScreenThenTheMainMenu()
    {
        // Screens splits the output at each "== scene " marker and drops the text before the
        // first, so screens[0] is the dump after one second and screens[1] the dump after five.
        string[] screens = Play.Screens(Play.Run("wait 1", "screen", "wait 4", "screen"));
        Assert.StartsWith("boot", screens[0]);
        // Number reads the first number after the pattern, and the range accepts a slider value of
        // about 1 without needing an exact float.
        float loaded = Play.Number(screens[0], "LoadingSlider .* slider");
        Assert.InRange(loaded, 0.9f, 1.1f);
        Assert.Contains("/3", screens[0]);
        Assert.StartsWith("MainMenu, time scale 1, state MainMenu", screens[1]);
        Assert.DoesNotContain("LoadingSlider", screens[1]);
    }

    [Fact]
    public void MenuMusicFadesInToItsVolume()
    {
        // Dumps are taken at 4.8, 5.8 and 8.8 seconds.
        string[] screens = Play.Screens(Play.Run("wait 4.8", "screen", "wait 1", "screen", "wait 3", "screen"));
        float[] volumes = screens.Select(s => Play.Number(s, "MenuMusic .* sound playing volume")).ToArray();
        // The failure message joins all three volumes so a non-rising fade shows its values.
        Assert.True(volumes[0] < volumes[1] && volumes[1] < volumes[2], string.Join(" ", volumes));
        Assert.Equal(1f, volumes[2]);
    }

    [Fact]
    public void ControlsAndSettingsMenusHideAndBringBackThePanel()
    {
        // Each click is followed by a screen command, so screens[i] shows the menus after the i-th
        // click.
        string[] screens = Play.Screens(Play.Run("wait 5",
            "click MainMenuController OpenControls", "screen",
            "click InGameMenuController CloseControlsMenu", "screen",
            "click InGameMenuController OpenSettingsMenu MenuPanel", "screen",
            "click InGameMenuController CloseSettingsMenu", "screen"));
        Assert.Contains("ControlsMenu", screens[0]);
        Assert.DoesNotContain("MenuPanel", screens[0]);
        Assert.Contains("MenuPanel", screens[1]);
        Assert.DoesNotContain("ControlsMenu", screens[1]);
        Assert.Contains("SettingsMenu", screens[2]);
        Assert.DoesNotContain("MenuPanel", screens[2]);
        Assert.Contains("MenuPanel", screens[3]);
        Assert.DoesNotContain("SettingsMenu", screens[3]);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        string output = Play.Run("wait 5", "click MainMenuController Quit", "screen");
        // No "== scene " marker should follow Quit.
        Assert.Empty(Play.Screens(output));
    }
}
