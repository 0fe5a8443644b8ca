// Stand-in settings: where the console player (the stand-in for the Unity player), the engine stand-in and
// the web backend stand-in keep and find their files, and where the addresses the code names are sent.
// Each value can be set by an environment variable.
using System;
using System.Collections.Generic;
using System.IO;

public static class StandInSettings
{
    /// <summary>The checkout's root (the folder holding src/): GAME_ROOT, else found above the program or the working folder.</summary>
    public static string Root = Environment.GetEnvironmentVariable("GAME_ROOT") ?? FindRoot();

    /// <summary>src/, where src/Resources and the design tables live.</summary>
    public static string SrcFolder => Path.Combine(Root, "src");

    /// <summary>PlayerPrefs, Application.persistentDataPath and the user files: GAME_DATA_DIR, default a temp folder.</summary>
    public static string DataFolder = Environment.GetEnvironmentVariable("GAME_DATA_DIR")
        ?? Path.Combine(Path.GetTempPath(), "game-player-data");

    /// <summary>The port of the web backend stand-in on 127.0.0.1: GAME_WEB_PORT.</summary>
    public static int WebPort = int.TryParse(Environment.GetEnvironmentVariable("GAME_WEB_PORT"), out var p) ? p : 18090;

    /// <summary>The JSON file of notices the web backend stand-in serves: GAME_NOTICES.</summary>
    public static string NoticesFile = Environment.GetEnvironmentVariable("GAME_NOTICES");

    /// <summary>Host map: "host:port=host:port,..." (GAME_HOST_MAP); the addresses the code names go to the web stand-in.</summary>
    public static Dictionary<string, string> HostMap = ParseHostMap(Environment.GetEnvironmentVariable("GAME_HOST_MAP")
        ?? "203.0.113.10:9090=127.0.0.1:" + WebPort);

    /// <summary>Rewrites a URL whose host:port is in the host map.</summary>
    public static string MapUrl(string url)
    {
        if (string.IsNullOrEmpty(url)) return url;
        foreach (var kv in HostMap)
        {
            int i = url.IndexOf("//" + kv.Key, StringComparison.Ordinal);
            if (i >= 0) return url.Substring(0, i + 2) + kv.Value + url.Substring(i + 2 + kv.Key.Length);
        }
        return url;
    }

    static Dictionary<string, string> ParseHostMap(string text)
    {
        var map = new Dictionary<string, string>();
        foreach (var pair in text.Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            var parts = pair.Split('=');
            if (parts.Length == 2) map[parts[0].Trim()] = parts[1].Trim();
        }
        return map;
    }

    static string FindRoot()
    {
        foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
        {
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "src", "KBEngine"))) return dir.FullName;
        }
        return Directory.GetCurrentDirectory();
    }
}
