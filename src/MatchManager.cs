using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a match: deals the deck, counts down, keeps the clock, moves each doctor by its player's
/// controls or by itself, and ends the match when a player's docks are all healthy or time runs
/// out.
/// </summary>
public class MatchManager : MonoBehaviour
{
    /// <summary>
    /// One entry per player in the match, in player order.
    /// </summary>
    public List<Doctor> doctors = new List<Doctor>();
    public List<GameSettings.PLAYER_TYPE> players = new List<GameSettings.PLAYER_TYPE>();

    public float countdown = 3f;
    /// <summary>
    /// An IA doctor acts this close to its target's centre, inside the 1 unit its rays reach.
    /// </summary>
    public float reach = 1.2f;

    Deck deck;
    Controller controller;
    GUIMatch gui;
    List<Dock> docks = new List<Dock>();
    List<Spawner> spawners = new List<Spawner>();
    Transform trash;

    float timeLeft;
    bool timed;
    bool over;

    /// <summary>
    /// IA names are set here, before the doctors read playersName in their Start.
    /// </summary>
    void Awake()
    {
        deck = GameObject.FindGameObjectWithTag("Deck").GetComponent<Deck>();
        deck.Generate();

        foreach (GameObject d in GameObject.FindGameObjectsWithTag("Doctor"))
            doctors.Add(d.GetComponent<Doctor>());
        doctors.Sort((a, b) => a.playerNumber - b.playerNumber);

        for (int i = 0; i < GameSettings.numberOfPlayers; i++)
        {
            players.Add(GameSettings.playerType[i]);
            // Computer players take the next names from aiNameIndex on, wrapping at the end.
            if (players[i] == GameSettings.PLAYER_TYPE.IA)
                GameSettings.playersName[i] = GameSettings.aiNames[GameSettings.aiNameIndex++ % GameSettings.aiNames.Length];
        }
    }

    // Use this for initialization
    void Start()
    {
        controller = FindObjectOfType<Controller>();
        gui = FindObjectOfType<GUIMatch>();
        foreach (GameObject d in GameObject.FindGameObjectsWithTag("Dock"))
            docks.Add(d.GetComponent<Dock>());
        foreach (GameObject s in GameObject.FindGameObjectsWithTag("Spawner"))
            spawners.Add(s.GetComponent<Spawner>());
        trash = GameObject.FindGameObjectWithTag("Trash").transform;

        // "0" means a match with no time limit.
        timeLeft = int.Parse(GameSettings.timeValues[GameSettings.matchTime]);
        timed = timeLeft > 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (over || Time.timeScale == 0)
            return;

        // Nothing moves until the countdown "3", "2", "1" ends.
        if (countdown > 0)
        {
            countdown -= Time.deltaTime;
            if (countdown > 0)
                gui.ShowMessage(((int)countdown + 1).ToString());
            else
                gui.HideMessage();
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Time.timeScale = 0;
            gui.ShowPause();
            return;
        }

        if (timed)
        {
            timeLeft -= Time.deltaTime;
            int seconds = (int)timeLeft;
            gui.SetTime(seconds / 60 + ":" + (seconds % 60).ToString("00"));
        }

        for (int i = 0; i < players.Count; i++)
        {
            if (players[i] == GameSettings.PLAYER_TYPE.HUMAN)
                Steer(i);
            else if (players[i] == GameSettings.PLAYER_TYPE.IA)
                Play(i);
        }

        // The most healthy docks wins; on a tie the lower player number.
        int winner = 0, best = HealthyDocks(0);
        for (int i = 1; i < players.Count; i++)
        {
            int healthy = HealthyDocks(i);
            if (healthy > best)
            {
                winner = i;
                best = healthy;
            }
        }
        if (best == GameSettings.numberOfDocks || (timed && timeLeft <= 0))
            End(winner);
    }

    void Steer(int _player)
    {
        Doctor doctor = doctors[_player];
        Vector3 axes = new Vector3(controller.Horizontal(_player), 0f, controller.Vertical(_player));
        // Eased axes only come near 0, so a small value counts as released.
        if (axes.magnitude > 0.1f)
            doctor.Move(axes, 1);
        else
            doctor.navAgent.isStopped = true;

        if (controller.FireDown(_player))
            doctor.Action();
    }

    /// <summary>
    /// An IA doctor walks to the nearest spawner with a card, then to the nearest dock that takes
    /// the card, or to the trash when none does, and acts when in reach.
    /// </summary>
    void Play(int _player)
    {
        Doctor doctor = doctors[_player];
        Transform target = null;
        if (doctor.itemCatched == null)
        {
            foreach (Spawner s in spawners)
                if (s.item != null)
                    target = Nearer(doctor, target, s.transform);
        }
        else
        {
            foreach (Dock d in docks)
                if (Takes(d, doctor.itemCatched, _player))
                    target = Nearer(doctor, target, d.transform);
            if (target == null)
                target = trash;
        }

        if (target == null)
        {
            doctor.navAgent.isStopped = true;
            return;
        }
        doctor.Move(target.position, 0);
        if (Vector3.Distance(doctor.transform.position, target.position) < reach)
        {
            doctor.navAgent.isStopped = true;
            doctor.Action();
        }
    }

    Transform Nearer(Doctor _doctor, Transform _best, Transform _candidate)
    {
        Vector3 p = _doctor.transform.position;
        if (_best == null || Vector3.Distance(p, _candidate.position) < Vector3.Distance(p, _best.position))
            return _candidate;
        return _best;
    }

    /// <summary>
    /// Whether Dock.PutItem would take the card: organs on the player's own empty docks, medicines
    /// on its own organs, viruses on rivals' organs, none on an invulnerable one.
    /// </summary>
    bool Takes(Dock _dock, Item _item, int _player)
    {
        if (_item.color != _dock.color && _item.color != GameSettings.ITEM_COLOR.MULTI)
            return false;
        bool own = _dock.playerNumber == _player;
        if (_item.type == GameSettings.ITEM_TYPE.ORGAN)
            return own && _dock.state == Dock.STATE.VOID;
        return own == (_item.type == GameSettings.ITEM_TYPE.MEDICINE)
            && _dock.state != Dock.STATE.VOID && _dock.state != Dock.STATE.INVULNERABLE;
    }

    int HealthyDocks(int _player)
    {
        // HEALTHY, VACCINTED and INVULNERABLE are the states from HEALTHY up.
        return docks.FindAll(d => d.playerNumber == _player && d.state >= Dock.STATE.HEALTHY).Count;
    }

    void End(int _winner)
    {
        over = true;
        for (int i = 0; i < doctors.Count; i++)
        {
            if (i == _winner)
                doctors[i].Win();
            else
                doctors[i].Defeat();
        }
        gui.ShowGameOver(GameSettings.playersName[_winner] + " wins!");
    }

    /// <summary>
    /// Time runs again; GUIMatch hides its pause panel itself.
    /// </summary>
    public void Unpause()
    {
        Time.timeScale = 1;
    }
}
