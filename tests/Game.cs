using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as the player starts it, in this process: fresh statics, a new PlayerPrefs folder,
/// the scene built by the player, its output captured. The promo storage host is this machine's stand-in
/// server when asked for, else a closed port.
/// </summary>
public sealed class Game : IDisposable
{
    static readonly System.Collections.Generic.Dictionary<string, int> promoPorts = new System.Collections.Generic.Dictionary<string, int>();
    public static readonly string PromoFiles = Path.Combine(AppContext.BaseDirectory, "files");

    /// <summary>The scripts' statics as a new process has them, taken before any scene is built.</summary>
    static readonly (FieldInfo, object)[] initial = typeof(Manager).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => { RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic); })
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToArray();
    readonly TextWriter stdout = Console.Out;
    readonly StringWriter output = new StringWriter();
    public readonly string Data = Path.Combine(Path.GetTempPath(), "smashfu-test-" + Guid.NewGuid().ToString("N"));

    /// <param name="promo">the files that the promo storage stand-in serves; none: no server</param>
    public Game(string userData = null, string promo = null, int seed = 1)
    {
        Directory.CreateDirectory(Data);
        if (userData != null) File.WriteAllText(Path.Combine(Data, "PlayerPrefs.json"), "{\"___SmashFu_UserGameData\": \"" + userData.Replace("\"", "\\\"") + "\"}");
        Serve(promo);
        Environment.SetEnvironmentVariable("SMASHFU_DATA", Data);
        Console.SetOut(output);
        UnityEngine.Random.InitState(seed);
        Restart();
    }

    /// <summary>Points the promo storage host at a stand-in server of those files, or at a closed port.</summary>
    public static void Serve(string files)
    {
        int port;
        if (files == null)
        {
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
        }
        else if (!promoPorts.TryGetValue(files, out port)) promoPorts[files] = port = ((IPEndPoint)PromoServer.Start(0, files).LocalEndpoint).Port;
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
    }

    /// <summary>A new start of the game on the same saved data.</summary>
    public void Restart()
    {
        foreach (var (field, value) in initial) field.SetValue(null, value is IDictionary ? Activator.CreateInstance(value.GetType()) : value);
        Engine.Reset();
        SceneBuilder.Build();
    }

    /// <summary>Runs typed commands and returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        var start = output.GetStringBuilder().Length;
        foreach (var c in commands) Program.Run(c);
        Assert.Equal(0, Engine.Errors);
        return output.ToString().Substring(start);
    }

    public string Look() { return Do("look"); }

    public static T[] All<T>() { return Engine.Roots.SelectMany(r => r.GetComponentsInChildren<T>()).ToArray(); }

    /// <summary>The tap command on an object's centre.</summary>
    public string Tap(Component c)
    {
        var p = Camera.main.WorldToScreenPoint(c.transform.position);
        return Do(FormattableString.Invariant($"tap {p.x} {p.y}"));
    }

    /// <summary>Runs frames, tapping a skin block on screen in each, for the given seconds or until stop holds.</summary>
    public void AutoPlay(double seconds, Func<bool> stop = null)
    {
        for (int i = (int)(seconds * 60); i > 0 && (stop == null || !stop()); i--)
        {
            var normal = All<Normal>().FirstOrDefault(OnScreen);
            if (normal) Tap(normal); else Engine.Step();
        }
    }

    /// <summary>Plays on until a block of that kind is on screen.</summary>
    public T Next<T>() where T : Block
    {
        T found = null;
        AutoPlay(600, () => (found = All<T>().FirstOrDefault(OnScreen)) != null);
        return found;
    }

    public static bool OnScreen(Component c)
    {
        var y = Camera.main.WorldToScreenPoint(c.transform.position).y;
        return y > 150 && y < 1130;
    }

    public static string Text(string name) { return All<UnityEngine.UI.Text>().First(t => t.name == name).text; }

    public static string Lives() { return string.Join(" ", All<UnityEngine.UI.Image>().Where(i => i.name.StartsWith("Life")).Select(i => i.color.r)); }

    public string Saved { get { return File.ReadAllText(Path.Combine(Data, "PlayerPrefs.json")); } }

    public void Dispose()
    {
        Console.SetOut(stdout);
        Directory.Delete(Data, true);
    }
}
