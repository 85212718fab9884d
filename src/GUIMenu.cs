/*
 * Runs the main menu's three panels and the match setup screen, and every widget reads or writes
 * the static settings behind the alias G. Start loads the saved match settings and fills each
 * player slot's name, color, control and type widgets. It then clears the starting flag, so
 * ToggleGamepad ignores the toggle changes made while the widgets are filled. Update polls the
 * connected joysticks every frame. ButttonStart saves the settings and loads a scene whose name is
 * the chosen scenario plus the player count.
 */
using G = GameSettings;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class GUIMenu : MonoBehaviour {

    public GameObject menuMain;
    public GameObject menuConfig;
    public GameObject menuHelp;

    public AudioClip sndBoton;

    public string[] scenaries;

    public InputField[] names;
    public Toggle[] gamepad;
    public Dropdown[] controls;
    public Dropdown[] type;
    public Button[] colors;

    public Dropdown scenary;
    public Dropdown time;

    public GameObject[] playersConfig;

    public Text numPlayers;


    /// <summary>
    /// Replaced on every CheckForGamepads call; a joystick's position in this list is also its
    /// option index in a gamepad-mode controls dropdown.
    /// </summary>
    List<string> gamepadList = new List<string>();

    /// <summary>
    /// Stays true until Start finishes, and ToggleGamepad returns early while it is set.
    /// </summary>
    bool starting = true;

    void Start () {
        Application.targetFrameRate = 60;
        Time.timeScale = 1;
        Cursor.visible = true;
        ButttonBack();

        // Picks a random starting index into G.aiNames.
        G.aiNameIndex = Random.Range(0, G.aiNames.Length);

        G.LoadMatchSettings();

        UpdateScenaryList();

        CheckForGamepads();
        numPlayers.text = G.numberOfPlayers + "/" + G.maxOfPlayers;

        // Indexes names, type, colors, controls and gamepad up to G.maxOfPlayers, so each of these
        // arrays needs at least that many entries.
        for (int i = 0;i < G.maxOfPlayers;i++) {
            names[i].text = G.playersName[i];

            UpdateColor(i);
            UpdateControl(i);

            // AddOptions appends to the list, so the type options are only added once because
            // Start runs once.
            type[i].AddOptions(G.playerTypes);
            type[i].value = (int)G.playerType[i];
        }

        ShowPlayersConfig();

        time.AddOptions(G.timeValues);
        time.value = G.matchTime;


        starting = false;
    }
	
	void Update () {
        CheckForGamepads();
    }

    void CheckForGamepads() {
        gamepadList.Clear();

        gamepadList = new List<string>(Input.GetJoystickNames());

        if (gamepadList.Count > 0) {
            print(gamepadList.Count);

            // Updates only slots that have both a joystick and a toggle; with 2 joysticks and 4
            // toggles, toggles 2 and 3 keep their previous state.
            for (int i = 0;i < gamepadList.Count && i < gamepad.Length;i++) {
                if (G.playerType[i] != G.PLAYER_TYPE.IA) {
                    gamepad[i].interactable = true;
                } else {
                    gamepad[i].interactable = false;
                }
            }
        } else {
            foreach(Toggle t in gamepad) {
                t.interactable = false;
            }
        }
    }

    void UpdateScenaryList() {
        scenary.ClearOptions();

        var scenaryFiltered = new List<string>();
        // With 3 players, "Arena_3players" is listed as "Arena", and entries without the suffix
        // are dropped; ButttonStart appends the suffix again.
        string numPlayersString = "_" + G.numberOfPlayers + "players";
        foreach(var scn in scenaries) {
            if(scn.Contains(numPlayersString))
                scenaryFiltered.Add(scn.Replace(numPlayersString, ""));
        }
        scenary.AddOptions(scenaryFiltered);
    }

    void ShowPlayersConfig() {
        foreach(var p in playersConfig) {
            p.SetActive(false);
        }

        // Shows the panels of the first numberOfPlayers slots.
        for(int i = 0;i < G.numberOfPlayers;i++) {
            playersConfig[i].SetActive(true);
        }
    }

    public void AddPlayer() {
        if(G.numberOfPlayers < G.maxOfPlayers) {
            G.numberOfPlayers++;
            ShowPlayersConfig();
        }

        UpdateScenaryList();

        numPlayers.text = G.numberOfPlayers + "/" + G.maxOfPlayers;
    }

    public void SubPlayer() {
        if (G.numberOfPlayers > G.minOfPlayers) {
            G.numberOfPlayers--;
            ShowPlayersConfig();
        }

        UpdateScenaryList();

        numPlayers.text = G.numberOfPlayers + "/" + G.maxOfPlayers;
    }

    void UpdateColor(int n) {
        // The player's color enum value is used as an index into G.playerColours.
        colors[n].image.color = G.playerColours[(int)G.playerColor[n]];
    }

    void UpdateControl(int n) {
        controls[n].ClearOptions();

        // A value of 0 or more means gamepad mode and indexes gamepadList; -1 means keyboard mode,
        // which uses G.playerKeyboard instead.
        if (G.playerGamepad[n] >=0) {
            gamepad[n].isOn = true;

            controls[n].AddOptions(gamepadList);
            controls[n].value = G.playerGamepad[n];
        } else {
            gamepad[n].isOn = false;

            controls[n].AddOptions(G.keyLayout);
            controls[n].value = G.playerKeyboard[n];
        }
        
    }


    public void ToggleGamepad(int n) {
        GetComponent<AudioSource>().PlayOneShot(sndBoton);

        if (starting) return;

        if (gamepad[n].isOn) {
            // Switching on gamepad mode starts at the first joystick in the list.
            G.playerGamepad[n] = 0;
        } else {
            G.playerGamepad[n] = -1;
        }

        // Stores the new mode's dropdown value once UpdateControl has rebuilt the options for it.
        UpdateControl(n);
        DropControl(n);          
    }

    public void ButtonColor(int n) {
        GetComponent<AudioSource>().PlayOneShot(sndBoton);
        // Cycles through the colours: with 4 colours, index 3 plus 1 gives 4, which wraps to 0.
        int current = (int)G.playerColor[n] + 1;
        if (current == (G.playerColours.Length)) {
            current = 0;
        }
        

        G.playerColor[n] = (G.PLAYER_COLOR)current;

        UpdateColor(n);
    }

    public void DropType(int n) {
        GetComponent<AudioSource>().PlayOneShot(sndBoton);
        // Casts the dropdown index straight to PLAYER_TYPE, so G.playerTypes has to list its
        // options in the enum's order.
        G.playerType[n] = (G.PLAYER_TYPE)type[n].value;

        if (G.playerType[n] == G.PLAYER_TYPE.IA)
        {
            controls[n].interactable = false;
            gamepad[n].interactable = false;
        }
        else
        {
            controls[n].interactable = true;
            gamepad[n].interactable = true;
        }
        
    }

    public void DropControl(int n) {
        // The toggle decides which setting receives the index: the gamepad slot or the keyboard
        // layout slot.
        if (gamepad[n].isOn) {
            G.playerGamepad[n] = controls[n].value;
        } else {
            G.playerKeyboard[n] = controls[n].value;
        }
        GetComponent<AudioSource>().PlayOneShot(sndBoton);
        
    }

    public void DropTime() {
        G.matchTime = time.value;

        GetComponent<AudioSource>().PlayOneShot(sndBoton);
    }

    

    public void InputName(int n) {
        
            G.playersName[n] = names[n].text;
        
    }

    public void ButttonPlay() {
        menuMain.SetActive(false);
        menuConfig.SetActive(true);
        menuHelp.SetActive(false);
        GetComponent<AudioSource>().PlayOneShot(sndBoton);
    }

    public void ButttonHelp() {
        menuMain.SetActive(false);
        menuConfig.SetActive(false);
        menuHelp.SetActive(true);
        GetComponent<AudioSource>().PlayOneShot(sndBoton);
    }


    public void ButttonExit() {
        GetComponent<AudioSource>().PlayOneShot(sndBoton);
        Application.Quit();
    }

    public void ButttonBack() {
        GetComponent<AudioSource>().PlayOneShot(sndBoton);
        menuMain.SetActive(true);
        menuConfig.SetActive(false);
        menuHelp.SetActive(false);
    }

    public void ButttonStart() {
        // Save match settings
        G.SaveMatchSettings();



        // Jump to next scene
        string scenaryToLoad = scenary.options[scenary.value].text + "_" + G.numberOfPlayers + "players";
        // The scene name is rebuilt from the displayed option plus the current player count, so
        // that scene must exist under exactly that name.
        UnityEngine.SceneManagement.SceneManager.LoadScene(scenaryToLoad);

        GetComponent<AudioSource>().PlayOneShot(sndBoton);
    }


}
