// The console host: plays the Unity engine's part. It loads the scenes, runs frames of 1/60 s,
// turns typed commands into key presses and UI events, and prints what the scene shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    public static void Main()
    {
        // Start runs before the loop, so the Menu scene is already built and started when the
        // first command is read.
        Start();
        Console.WriteLine("Menu loaded; type show, or a command from the README.");
        string line;
        // Engine.quit is checked before each read, so a command that quits ends the loop at once;
        // end of input, where ReadLine gives null, ends it too.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Console.Write(Run(line));
    }

    /// <summary>Opens the game on the Menu scene, with no keys held and no gamepads.</summary>
    public static void Start()
    {
        // Engine.Frame calls buildScene for any pending scene at the end of a frame, so it must be
        // set before the first frame runs.
        Engine.buildScene = Scenes.Build;
        Engine.quit = false;
        Input.Hold();
        Input.joystickNames = new string[0];
        Input.axes.Clear();
        SceneManager.LoadScene("Menu");
        // LoadScene only marks Menu as pending; this frame builds it at its end, and Frames adds
        // one more frame in which the new objects get Awake and Start.
        Frames(1);
    }

    /// <summary>Runs frames; a frame that loads a scene is followed by one that starts it.</summary>
    static void Frames(int n)
    {
        // The extra frame after a scene load is not counted in n, so "frames 3" that crosses a
        // load runs four frames.
        for (int i = 0; i < n; i++)
            if (Engine.Frame())
                Engine.Frame();
    }

    /// <summary>Carries out one command and returns what it prints.</summary>
    public static string Run(string line)
    {
        // Runs of spaces are dropped, so "hold  a   30" splits into hold, a and 30.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return "";
        try
        {
            switch (w[0])
            {
                case "show":
                    return Show();
                case "frames":
                    Frames(int.Parse(w[1]));
                    return "";
                case "hold":
                    // The last word is the frame count and the words between it and "hold" are key
                    // names, with underscores standing for spaces; "hold a b 30" holds a and b for
                    // 30 frames.
                    string[] keys = w.Skip(1).SkipLast(1).Select(k => k.Replace('_', ' ')).ToArray();
                    // Names starting with "joystick " pass unchecked, and any other must parse as
                    // a KeyCode; Enum.TryParse also accepts a number. The first name that fails is
                    // reported before any key is held.
                    string unknown = keys.FirstOrDefault(k => !k.StartsWith("joystick ") && !Enum.TryParse<KeyCode>(k, out _));
                    if (unknown != null)
                        return "no key named " + unknown + "\n";
                    Input.Hold(keys);
                    Frames(int.Parse(w[^1]));
                    // Keys stay down for all n frames and are released once they end.
                    Input.Hold();
                    return "";
                case "pads":
                    // The new gamepad names replace the old list, and one frame lets the scripts
                    // see them.
                    Input.joystickNames = w.Skip(1).ToArray();
                    Frames(1);
                    return "";
                case "axis":
                    // The invariant culture makes "0.5" parse with a dot whatever the system
                    // locale. The axis keeps its value until it is set again or Start clears it.
                    Input.axes[w[1]] = float.Parse(w[2], CultureInfo.InvariantCulture);
                    return "";
                case "set":
                    return Set(w);
                default:
                    // Any other first word is taken as the name of a public method on the scene's
                    // GUI.
                    return Call(w);
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            return "error: " + e.Message + "\n";
        }
    }

    /// <summary>Calls a public method of the scene's GUIMenu or GUIMatch, as a button bound to it would.</summary>
    static string Call(string[] w)
    {
        // GUIMenu is looked for first, so in the menu scene its methods are the ones called.
        Component gui = Object.FindObjectOfType<GUIMenu>();
        if (!gui)
            gui = Object.FindObjectOfType<GUIMatch>();
        // DeclaredOnly limits commands to methods the GUI class itself declares, so inherited
        // members such as print cannot be called. The name must match the method's case.
        MethodInfo method = gui.GetType().GetMethod(w[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        if (method == null)
            return "unknown command " + w[0] + "\n";
        // A one-parameter method gets the second word as an int, so "InputName 1" calls
        // InputName(1); methods with no parameters get no arguments.
        object[] args = method.GetParameters().Length == 1 ? new object[] { int.Parse(w[1]) } : null;
        // DoNotWrapExceptions lets an exception from the method reach Run's catch as its own type
        // instead of inside a TargetInvocationException.
        method.Invoke(gui, BindingFlags.DoNotWrapExceptions, null, args, null);
        // Quit is checked before a frame runs, so no frame follows a quit.
        if (Engine.quit)
            return "bye\n";
        Frames(1);
        return "";
    }

    /// <summary>Changes a menu widget as a player would, firing its event; hidden or locked ones refuse.</summary>
    static string Set(string[] w)
    {
        var menu = Object.FindObjectOfType<GUIMenu>();
        if (!menu)
            return "no menu here\n";
        // The four per-player widgets take a row number before the value; time and scenary do not.
        // "set name 0 Red Team" gives n = 0 and value "Red Team", and "set time 2" gives value
        // "2".
        bool row = w[1] is "name" or "gamepad" or "control" or "type";
        int n = row ? int.Parse(w[2]) : 0;
        string value = string.Join(" ", w.Skip(row ? 3 : 2));
        // A row past the arrays throws IndexOutOfRangeException, which Run reports; an unknown
        // widget name gives null.
        Selectable widget = w[1] switch
        {
            "name" => menu.names[n],
            "gamepad" => menu.gamepad[n],
            "control" => menu.controls[n],
            "type" => menu.type[n],
            "time" => menu.time,
            "scenary" => menu.scenary,
            _ => null
        };
        if (!widget)
            return "no widget " + w[1] + "\n";
        // activeInHierarchy also refuses a widget whose parent is hidden, such as a player row on
        // a hidden config panel.
        if (!widget.interactable || !widget.gameObject.activeInHierarchy)
            return w[1] + " is locked or hidden\n";
        if (widget is InputField field)
        {
            // Assigning text fires nothing, so onEndEdit is invoked by hand with the same value,
            // as ending an edit would.
            field.text = value;
            field.onEndEdit?.Invoke(value);
        }
        else if (widget is Toggle toggle)
            toggle.isOn = value == "on";
        else
            ((Dropdown)widget).value = int.Parse(value);
        Frames(1);
        return "";
    }

    static string Shown(GameObject g) => g.activeSelf ? "shown" : "hidden";

    /// <summary>
    /// Marks the selected option: options Easy and Hard with value 1 print "Easy [Hard]".
    /// </summary>
    static string Options(Dropdown d) => string.Join(" ", d.options.Select((o, i) => i == d.value ? "[" + o.text + "]" : o.text));

    static string Locked(Selectable s) => s.interactable ? "" : " (locked)";

    public static string Show()
    {
        var s = new StringBuilder();
        var menu = Object.FindObjectOfType<GUIMenu>();
        if (menu)
        {
            s.AppendLine($"main {Shown(menu.menuMain)}, config {Shown(menu.menuConfig)}, help {Shown(menu.menuHelp)}; players {menu.numPlayers.text}");
            for (int i = 0; i < menu.playersConfig.Length; i++)
            {
                if (!menu.playersConfig[i].activeSelf)
                    continue;
                // The colour's index in playerColours is cast to PLAYER_COLOR, so the enum's order
                // must match that table.
                var colour = (GameSettings.PLAYER_COLOR)Array.IndexOf(GameSettings.playerColours, menu.colors[i].image.color);
                s.AppendLine($"player {i}: name \"{menu.names[i].text}\", colour {colour}, type {Options(menu.type[i])}, " +
                    $"gamepad {(menu.gamepad[i].isOn ? "on" : "off")}{Locked(menu.gamepad[i])}, control {Options(menu.controls[i])}{Locked(menu.controls[i])}");
            }
            s.AppendLine($"arena: {Options(menu.scenary)}");
            s.AppendLine($"time: {Options(menu.time)}");
            return s.ToString();
        }

        // With no menu the scene is taken to be the arena, and each lookup below expects its
        // object to exist.
        var gui = Object.FindObjectOfType<GUIMatch>();
        s.AppendLine($"clock {gui.textTime.text}; message {Shown(gui.message)} \"{gui.textMessageMessage.text}\"; pause {Shown(gui.pause)}; " +
            $"game over {Shown(gui.gameOver)} \"{gui.textGameOverMessage.text}\"");
        foreach (Doctor d in Object.FindObjectOfType<MatchManager>().doctors)
        {
            // A card prints as its type followed by its colour, the same form Deck and Spawner
            // use.
            string card = d.itemCatched ? d.itemCatched.type.ToString() + d.itemCatched.color : "none";
            // Lists the four animator flags that read true; triggers set by win or defeat stay
            // readable through GetBool.
            string flags = string.Join(" ", new[] { "move", "item", "win", "defeat" }.Where(d.anim.GetBool));
            s.AppendLine($"doctor {d.playerNumber} \"{d.txtNombre.text}\" at {d.transform.position}, card {card}, speed {d.navAgent.speed:0.0}, animation [{flags}]");
        }
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("Dock"))
        {
            Dock d = g.GetComponent<Dock>();
            // Lists by object name only the dock's effects that are playing now.
            var fx = new[] { d.fxInfected, d.fxVaccinated, d.fxInvulnerable, d.fxDestroyed }.Where(f => f.isPlaying).Select(f => f.name);
            s.AppendLine($"dock of player {d.playerNumber} {d.color} at {d.transform.position}: {d.state}, organ {Shown(d.organ)}, effects [{string.Join(" ", fx)}]");
        }
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("Spawner"))
        {
            Item item = g.GetComponent<Spawner>().item;
            s.AppendLine($"spawner at {g.transform.position}: {(item ? item.type.ToString() + item.color : "empty")}");
        }
        s.AppendLine($"trash at {GameObject.FindGameObjectWithTag("Trash").transform.position}");
        s.AppendLine($"deck {Object.FindObjectOfType<Deck>().deck.Count} cards");
        s.AppendLine($"camera looks at {Object.FindObjectOfType<CameraManager>().targetPoint}");
        return s.ToString();
    }
}
