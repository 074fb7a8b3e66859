using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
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

    public static string Play(string data, string script, int seed = 1)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        foreach (string arg in new[] { typeof(Program).Assembly.Location, "--data", data, "--seed", seed.ToString() })
            info.ArgumentList.Add(arg);
        using (Process process = Process.Start(info))
        {
            process.StandardInput.Write(script.Replace("; ", "\n") + "\nquit\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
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
        Save(data, "{\"FirstLogin\":0,\"SignInData\":{\"SignInTime\":\"" + DateTime.Now.AddDays(-daysAgo).ToString()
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
