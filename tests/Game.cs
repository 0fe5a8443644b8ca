// Test helper: starts the game from the entry scene as the player does and drives it with the player's typed commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CoreFramework;
using UnityEngine;

static class Game
{
    /// <summary>A fresh start: the engine, the saved data, the models and the server's log cleared, then the entry scene.</summary>
    public static void Start(bool keepData = false)
    {
        Engine.Reset();
        Model.DeleteAll();
        GuardianManager.selfModel = GuardianManager.friendModel = null; // the guardians' models are static
        ARView.isShowing = ARView.isCamWorking = CameraManager.IsEnterAR = false; // so are the AR capture's flags
        // and the message listeners: the old run's scene objects that listen from Awake (ARView) never removed theirs
        ((System.Collections.IDictionary)typeof(TMessage).GetField("listeners", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        // the UI's static state as at a program start
        foreach (var f in typeof(UICache).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        typeof(UICache).TypeInitializer.Invoke(null, null);
        if (!keepData)
        {
            PlayerPrefs.DeleteAll();
            File.Delete(CONST.USER_FILE_PATH);
        }
        Application.QuitRequested = false;
        GameServer.Received.Clear();
        GameServer.Down = false;
        WebBackend.ServerEnabled = true;
        WebBackend.Version = Gconfig.instance["version"].ToString();
        Player.Boot();
    }

    /// <summary>Carries out typed commands, one a line; returns the last one's output.</summary>
    public static string Do(params string[] lines)
    {
        string output = "";
        foreach (var line in lines) Player.Execute(line, out output);
        return output;
    }

    /// <summary>What the screen shows (the player's show command).</summary>
    public static string Screen => Player.Show();

    public static bool Sent(string call) => GameServer.Received.Any(c => c.ToString() == call);

    /// <summary>Logs in with a registered account through the login screen.</summary>
    public static void Login(string account = "13800000001", string password = "abc123")
    {
        GameServer.RegisterAccount(account, password);
        Do("type account " + account, "type passWord " + password, "click loginBtn", "wait 0.5");
    }
}
