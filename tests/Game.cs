using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does: fresh save folder, Title scene, frames.</summary>
static class G
{
    public static string Data;

    public static void Fresh(string lang = "EN", int width = 640, int height = 1136, bool debug = false, bool online = true, string server = null)
    {
        Data = Directory.CreateTempSubdirectory("game-test").FullName;
        Boot(lang, width, height, debug, online, server);
    }

    /// <summary>A new start of the app on the same save folder.</summary>
    public static void Boot(string lang = "EN", int width = 640, int height = 1136, bool debug = false, bool online = true, string server = null)
    {
        Stage.Reset();
        typeof(DontDestroyManager).GetField("created", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        Scenes.Setup(Data, lang, width, height, debug);
        if (server != null) DontDestroyManager.MivanixServerPath = server;
        Stage.Start("Title");
        Stage.Run(1.5f);
    }

    /// <summary>A fresh game started at a chapter from the title's chapter pop-up.</summary>
    public static void Chapter(int n)
    {
        Fresh();
        if (n == 2) DataManager.Instance[global::Flag.ClearChapter] = 1;
        Do("tap ChapterButton", "tap btnChapter" + n, "wait 2");
    }

    /// <summary>An ad-ratio server in a new folder whose admin/video holds TEXT; its file:// URL.</summary>
    public static string AdServer(string text)
    {
        string server = Directory.CreateTempSubdirectory("adserver").FullName;
        File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(server, "admin")).FullName, "video"), text);
        return new Uri(server + "/").AbsoluteUri;
    }

    public static void Do(params string[] lines)
    {
        foreach (var l in lines) Play.Run(l);
    }

    public static int Value(string key) => DataManager.Instance[key];
    public static GameObject Obj(string name) => Play.Find(name);
    public static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

    /// <summary>Taps an inspected item away from its touch spots.</summary>
    public static void TapItemEdge(string item)
    {
        var p = Play.ScreenPoint(Obj(item + "/ItemImage"));
        Play.Tap(new Vector2(p.x, p.y - 220));
    }
}
