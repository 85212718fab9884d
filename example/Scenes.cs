// The console host's scenes: what the Unity editor's scenes would hold, built in code in the
// engine's place. "Menu" is the menu; any name ending in "players" is the arena.
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Build sends every name ending in "players" to the one Arena layout, so all four names give
    /// the same arena; the menu offers them through scenaries.
    /// </summary>
    public static readonly string[] arenas = { "Hospital_4players", "Clinic_4players", "Lab_4players", "Hospital_2players" };
    /// <summary>Each doctor's start; its four docks stand in a row 2 units behind it.</summary>
    static readonly Vector3[] starts = { new Vector3(-6, 0, -6), new Vector3(6, 0, -6), new Vector3(-6, 0, 6), new Vector3(6, 0, 6) };
    /// <summary>
    /// The spawners stand in a row along x through the centre.
    /// </summary>
    static readonly Vector3[] spawners = { new Vector3(-2, 0, 0), new Vector3(0, 0, 0), new Vector3(2, 0, 0) };
    static readonly Vector3 trash = new Vector3(0, 0, -4);

    /// <summary>
    /// Engine.Frame calls this as buildScene after clearing every object, so the scene starts
    /// empty.
    /// </summary>
    public static void Build(string name)
    {
        // The match is exact and case-sensitive.
        if (name == "Menu")
            Menu();
        else if (name.EndsWith("players"))
            Arena();
        else
            throw new ArgumentException("no scene named " + name);
    }

    static GameObject Make(string name, Transform parent = null, Vector3 position = default, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        // The parent is set before the local position, so the position is relative to the parent:
        // a child made at the default position sits exactly on its parent.
        g.transform.parent = parent;
        g.transform.localPosition = position;
        return g;
    }

    /// <summary>
    /// The component gets the same name as its GameObject, because AddComponent copies it.
    /// </summary>
    static T Make<T>(string name, Transform parent) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static void Menu()
    {
        var root = Make("GUIMenu");
        root.AddComponent<AudioSource>();
        var menu = root.AddComponent<GUIMenu>();
        menu.menuMain = Make("main", root.transform);
        menu.menuConfig = Make("config", root.transform);
        menu.menuHelp = Make("help", root.transform);
        menu.scenaries = arenas;

        Transform config = menu.menuConfig.transform;
        menu.names = new InputField[GameSettings.maxOfPlayers];
        menu.gamepad = new Toggle[GameSettings.maxOfPlayers];
        menu.controls = new Dropdown[GameSettings.maxOfPlayers];
        menu.type = new Dropdown[GameSettings.maxOfPlayers];
        menu.colors = new Button[GameSettings.maxOfPlayers];
        menu.playersConfig = new GameObject[GameSettings.maxOfPlayers];
        for (int i = 0; i < GameSettings.maxOfPlayers; i++)
        {
            // Copies the loop variable so each handler keeps its own row; a for loop shares i, so
            // handlers capturing i would all see maxOfPlayers once the loop ends.
            int n = i;
            Transform row = Make("player " + n, config).transform;
            menu.playersConfig[n] = row.gameObject;
            menu.names[n] = Make<InputField>("name", row);
            // The handlers drop the event's value and pass only the row number to GUIMenu.
            menu.names[n].onEndEdit = _ => menu.InputName(n);
            menu.gamepad[n] = Make<Toggle>("gamepad", row);
            menu.gamepad[n].onValueChanged = _ => menu.ToggleGamepad(n);
            menu.controls[n] = Make<Dropdown>("control", row);
            menu.controls[n].onValueChanged = _ => menu.DropControl(n);
            menu.type[n] = Make<Dropdown>("type", row);
            menu.type[n].onValueChanged = _ => menu.DropType(n);
            menu.colors[n] = Make<Button>("colour", row);
            // The image on the button's own object is where Host.Show reads the player's colour.
            menu.colors[n].image = menu.colors[n].gameObject.AddComponent<Image>();
        }
        // Unlike time, the arena dropdown gets no change handler.
        menu.scenary = Make<Dropdown>("arena", config);
        menu.time = Make<Dropdown>("time", config);
        menu.time.onValueChanged = _ => menu.DropTime();
        menu.numPlayers = Make<Text>("players", config);
    }

    static void Arena()
    {
        // Every object is built before the first frame, so MatchManager's Awake finds the Deck and
        // every Doctor by tag, in whatever order they were made.
        Make("Deck", tag: "Deck").AddComponent<Deck>();
        Make("Controller").AddComponent<Controller>();
        Make("MatchManager", tag: "MatchManager").AddComponent<MatchManager>();

        var ui = Make("GUIMatch");
        ui.AddComponent<AudioSource>();
        var gui = ui.AddComponent<GUIMatch>();
        gui.textTime = Make<Text>("time", ui.transform);
        gui.textMessageMessage = Make<Text>("message", ui.transform);
        gui.message = gui.textMessageMessage.gameObject;
        gui.textGameOverMessage = Make<Text>("game over", ui.transform);
        gui.gameOver = gui.textGameOverMessage.gameObject;
        gui.pause = Make("pause", ui.transform);

        var camera = Make("camera", null, new Vector3(0, 15, -12)).AddComponent<CameraManager>();
        camera.cam = camera.transform;

        // Four doctors and their docks are built whatever the player count; MatchManager drives
        // only the players it lists.
        for (int p = 0; p < starts.Length; p++)
        {
            Doctor(p);
            for (int c = 0; c < GameSettings.numberOfDocks; c++)
                Dock(p, (GameSettings.ITEM_COLOR)c, starts[p] + new Vector3(1.5f * c - 2.25f, 0, starts[p].z < 0 ? -2 : 2));
        }
        foreach (Vector3 position in spawners)
        {
            // Each spawner holds one hidden Item per card kind. The Spawner tag is how
            // MatchManager and Host find it.
            var spawner = Cards("spawner", null, position);
            spawner.gameObject.tag = "Spawner";
            spawner.gameObject.AddComponent<Spawner>();
            // The collider lets doctors' rays and contacts reach the spawner.
            spawner.gameObject.AddComponent<SphereCollider>();
        }
        var bin = Make("trash", null, trash, "Trash");
        bin.AddComponent<Trash>();
        bin.AddComponent<SphereCollider>();
    }

    static void Doctor(int p)
    {
        var g = Make("doctor " + p, null, starts[p], "Doctor");
        var doctor = g.AddComponent<Doctor>();
        doctor.playerNumber = p;
        doctor.anim = g.AddComponent<Animator>();
        g.AddComponent<Rigidbody>();
        // The agent's speed is copied from moveSpeed once, when the doctor is built.
        g.AddComponent<NavMeshAgent>().speed = doctor.moveSpeed;
        g.AddComponent<NavMeshObstacle>();
        g.AddComponent<SphereCollider>();
        doctor.body = Make("body", g.transform).transform;
        doctor.ray = Make("ray", doctor.body).transform;
        // The doctor's items point gets its own full set of card Items, like a spawner.
        doctor.itemsPoint = Cards("items", g.transform, default);
        doctor.txtNombre = Make<TextMesh>("name", g.transform);
        doctor.coat = Make<SkinnedMeshRenderer>("coat", doctor.body);
        doctor.coat.materials = new[] { new Material(), new Material(), new Material() };
    }

    static void Dock(int p, GameSettings.ITEM_COLOR color, Vector3 position)
    {
        var dock = Make("dock", null, position, "Dock").AddComponent<Dock>();
        dock.playerNumber = p;
        dock.color = color;
        dock.organ = Make("organ", dock.transform);
        dock.fxInfected = Make<ParticleSystem>("infected", dock.transform);
        dock.fxInvulnerable = Make<ParticleSystem>("invulnerable", dock.transform);
        dock.fxVaccinated = Make<ParticleSystem>("vaccinated", dock.transform);
        dock.fxDestroyed = Make<ParticleSystem>("destroyed", dock.transform);
        dock.gameObject.AddComponent<AudioSource>();
        dock.gameObject.AddComponent<SphereCollider>();
    }

    /// <summary>One Item per card kind, each with the model child that Item spins.</summary>
    static Transform Cards(string name, Transform parent, Vector3 position)
    {
        Transform holder = Make(name, parent, position).transform;
        // Makes one Item per type and colour, named by type then colour, such as "ORGANRED", the
        // names Spawner matches deck cards against.
        foreach (var type in new[] { GameSettings.ITEM_TYPE.ORGAN, GameSettings.ITEM_TYPE.MEDICINE, GameSettings.ITEM_TYPE.VIRUS })
            foreach (var color in Enum.GetValues<GameSettings.ITEM_COLOR>())
            {
                var item = Make<Item>(type.ToString() + color, holder);
                item.type = type;
                item.color = color;
                Make("model", item.transform);
            }
        return holder;
    }
}
