using System.Diagnostics;
using System.Text.RegularExpressions;

// Starts the example as the README does, types the commands, and returns what it printed.
public static class Play
{
    public static string Run(params string[] commands)
    {
        // Example.dll must be in the test build's output folder.
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        using Process p = Process.Start(start);
        // Both streams are read asynchronously before input is written or the wait starts. Reading
        // one to the end while the other fills its pipe could stall the game and trip the time
        // limit.
        Task<string> error = p.StandardError.ReadToEndAsync();
        Task<string> output = p.StandardOutput.ReadToEndAsync();
        // Each command, the last included, ends with a newline.
        p.StandardInput.Write(string.Join("\n", commands) + "\n");
        // Closing input lets the game see that no more commands are coming.
        p.StandardInput.Close();
        // The game gets two minutes, then the test fails instead of hanging.
        Assert.True(p.WaitForExit(120_000), "the game did not end");
        // Error output goes after the normal output, so any exception text is part of what tests
        // search.
        return output.Result + error.Result;
    }

    // The screens the output holds, in order.
    public static string[] Screens(string output) => output.Split("== scene ").Skip(1).ToArray();

    // The screen's line of an object, by the start of its name.
    public static string Line(string screen, string name) =>
        screen.Split('\n').FirstOrDefault(l => l.TrimStart().StartsWith(name)) ?? throw new Xunit.Sdk.XunitException($"no {name} on screen");

    // The commands that start Level1 with players joined from these devices (one keyboard by default).
    public static string[] ToLevel(params string[] schemes) =>
        new[] { "wait 5", "click MainMenuController StartMultiplayerLobby", "wait 0.1" }
            .Concat((schemes.Length > 0 ? schemes : new[] { "Keyboard" }).Select(s => "join " + s)).Concat(new[] { "wait 0.1", "0 Start" }).ToArray();

    // The commands that start Level1 and run it until time runs (just after "Go!").
    public static string[] ToGo(params string[] schemes) => ToLevel(schemes).Append("wait 7.2").ToArray();

    // Level1 until the players are set up ("Ready?"): inputs sent then act when time runs.
    public static string[] ToReady(params string[] schemes) => ToLevel(schemes).Append("wait 3.5").ToArray();

    // How many times a line occurs in the output.
    public static int Count(string output, string line) => output.Split('\n').Count(l => l.Contains(line));

    // The first number after a pattern in a text, such as a slider's value.
    public static float Number(string text, string pattern) =>
        float.Parse(Regex.Match(text, pattern + @"\s*(-?[\d.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
}
