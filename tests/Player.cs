using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using LitJson;

// Runs the player example as a user would: a new process on a data folder, a command script on
// its standard input; hands back what it printed, and what it saved.
public static class Player
{
    public static string NewData()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string Play(string data, string script, int seed = 1, string language = null)
    {
        using (Session game = new Session(data, seed, language))
        {
            return game.Send(script);
        }
    }

    // Runs step until what it printed holds text, at most tries times; hands back that last output.
    public static string Until(Session game, string step, string text, int tries = 100)
    {
        string output = game.Send(step);
        for (int i = 1; i < tries && !output.Contains(text); i++) output = game.Send(step);
        Xunit.Assert.Contains(text, output);
        return output;
    }

    // Where each object of that name stands in what `world` printed, as x and z.
    public static List<(float x, float z)> Positions(string world, string name)
    {
        return Points(world, name).Select(p => (p.x, p.z)).ToList();
    }

    public static List<(float x, float y, float z)> Points(string world, string name)
    {
        Func<Group, float> number = g => float.Parse(g.Value, CultureInfo.InvariantCulture);
        return Regex.Matches(world, "^" + name + @" \((\S+), (\S+), (\S+)\)$", RegexOptions.Multiline)
            .Select(m => (number(m.Groups[1]), number(m.Groups[2]), number(m.Groups[3])))
            .ToList();
    }

    // The saved game, as GamePlayerPrefsManager keeps it.
    public static JsonData Saved(string data)
    {
        JsonData file = JsonMapper.ToObject(File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
        return JsonMapper.ToObject(file["SaveData"].ToString());
    }

    public static void Save(string data, string json)
    {
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), JsonMapper.ToJson(new JsonData { ["SaveData"] = json }));
    }

    // A returning player, last signed in daysAgo days ago, with more saved keys in extra.
    public static string Returning(string extra = "", int daysAgo = 0, int signIns = 1)
    {
        string data = NewData();
        Save(data, "{\"FirstLogin\":0,\"SignInData\":{\"SignInTime\":\"" + DateTime.Now.AddDays(-daysAgo).ToString(CultureInfo.InvariantCulture)
            + "\",\"SignInCount\":" + signIns + "}" + (extra == "" ? "" : "," + extra) + "}");
        return data;
    }

    // What the nth run of that command printed, up to the next command.
    public static string Part(string output, string command, int nth = 0)
    {
        string[] parts = output.Split("> ");
        return parts.Where(p => p.StartsWith(command + "\n")).ElementAt(nth);
    }
}

// One run of the player example that takes commands while it runs.
public sealed class Session : IDisposable
{
    private readonly Process process;

    // language, when given, is the phone's (LANG), as in de_DE.UTF-8.
    public Session(string data, int seed = 1, string language = null)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        if (language != null) info.Environment["LANG"] = language;
        foreach (string arg in new[] { typeof(Program).Assembly.Location, "--data", data, "--seed", seed.ToString() })
            info.ArgumentList.Add(arg);
        process = Process.Start(info);
    }

    // Runs the commands ("; " between them) and hands back what they printed.
    public string Send(string script)
    {
        process.StandardInput.Write(script.Replace("; ", "\n") + "\nframes 0\n");
        process.StandardInput.Flush();
        StringBuilder output = new StringBuilder();
        string line;
        while ((line = process.StandardOutput.ReadLine()) != null && line != "> frames 0")
            output.Append(line).Append('\n');
        return output.ToString();
    }

    public void Dispose()
    {
        process.StandardInput.Close();
        process.WaitForExit();
        process.Dispose();
    }
}
