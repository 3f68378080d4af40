using System.Diagnostics;
using System.Text.RegularExpressions;

// Starts the example as the README does, types the commands, and returns what it printed.
public static class Play
{
    public static string Run(params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        using Process p = Process.Start(start);
        Task<string> error = p.StandardError.ReadToEndAsync();
        Task<string> output = p.StandardOutput.ReadToEndAsync();
        p.StandardInput.Write(string.Join("\n", commands) + "\n");
        p.StandardInput.Close();
        Assert.True(p.WaitForExit(120_000), "the game did not end");
        return output.Result + error.Result;
    }

    // The screens the output holds, in order.
    public static string[] Screens(string output) => output.Split("== scene ").Skip(1).ToArray();

    // The first number after a pattern in a text, such as a slider's value.
    public static float Number(string text, string pattern) =>
        float.Parse(Regex.Match(text, pattern + @"\s*(-?[\d.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
}
