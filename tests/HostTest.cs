using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new run of the game in its own working directory, opened on the Menu scene as the
/// host opens it, and played through the host's commands.
/// </summary>
public abstract class HostTest : IDisposable
{
    readonly string home = Directory.GetCurrentDirectory();
    readonly string dir = Directory.CreateTempSubdirectory("doctors").FullName;
    protected string sceneAsked;
    static readonly (FieldInfo field, object value)[] firstSettings = typeof(GameSettings).GetFields().Select(f => (f, Copy(f.GetValue(null)))).ToArray();

    static object Copy(object value) => value is Array a ? a.Clone() : value is IList list ? Activator.CreateInstance(value.GetType(), list) : value;

    protected HostTest()
    {
        Directory.SetCurrentDirectory(dir);
        // A new process would start the settings from their first values.
        foreach (var (field, value) in firstSettings)
            field.SetValue(null, Copy(value));
        Host.Start();
        Engine.buildScene = name => Scenes.Build(sceneAsked = name);
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(home);
        Directory.Delete(dir, true);
    }

    protected static string Run(params string[] commands) => string.Concat(commands.Select(Host.Run));

    protected static T Find<T>() where T : Component => Object.FindObjectOfType<T>();

    protected static string[] Settings() => File.ReadAllLines(GameSettings.matchSettingsFile);

    /// <summary>Starts the match from the menu and lets the countdown run out.</summary>
    protected static MatchManager Arena(bool countdown = true)
    {
        Run("ButttonStart");
        if (countdown)
            Run("frames 181");
        return Find<MatchManager>();
    }

    protected static Dock DockOf(int player, GameSettings.ITEM_COLOR color) => GameObject.FindGameObjectsWithTag("Dock")
        .Select(g => g.GetComponent<Dock>()).Single(d => d.playerNumber == player && d.color == color);

    protected static Spawner[] Spawners() => GameObject.FindGameObjectsWithTag("Spawner").Select(g => g.GetComponent<Spawner>()).ToArray();

    /// <summary>A card of the scene as a doctor holds it, e.g. Card(0, "VIRUSRED") from player 0's hand.</summary>
    protected static Item Card(int player, string name) => Find<MatchManager>().doctors[player].itemsPoint.Cast<Transform>()
        .Select(t => t.GetComponent<Item>()).Single(i => i.type.ToString() + i.color == name);

    /// <summary>Empties the spawners and puts these cards at the deck's front, so the spawners show them in order.</summary>
    protected static void Deal(params string[] cards)
    {
        foreach (Spawner s in Spawners())
            s.GetItem();
        Find<Deck>().deck.InsertRange(0, cards);
        Run("frames 1");
    }

    protected static string Last(int n) => string.Join(" ", Find<Deck>().deck.TakeLast(n));

    /// <summary>Player 1 walks from its start to face the spawner at (-2, 0, 0) and takes its card.</summary>
    protected static void TakeFromFirstSpawner() => Run("hold D 21", "hold W 26", "frames 5", "hold LeftControl 1");
}
