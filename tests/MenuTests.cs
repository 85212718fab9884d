/*
 * Checks the menu and the input layer through host commands: panel switching, the settings written
 * to the settings file and read back, and which row controls lock for IA players and unlocked
 * gamepads. Every test starts with the settings reset by HostTest in a new empty directory, so the
 * settings file does not exist until the game writes it. The last two tests reach the arena to
 * check how Controller reads keys, axes and gamepad buttons.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : HostTest
{
    [Fact]
    public void MenuSwitchesPanelsAndExitQuits()
    {
        var menu = Find<GUIMenu>();
        Run("ButttonPlay");
        Assert.Equal((false, true, false), (menu.menuMain.activeSelf, menu.menuConfig.activeSelf, menu.menuHelp.activeSelf));
        Run("ButttonHelp");
        Assert.Equal((false, false, true), (menu.menuMain.activeSelf, menu.menuConfig.activeSelf, menu.menuHelp.activeSelf));
        Run("ButttonBack");
        Assert.Equal((true, false, false), (menu.menuMain.activeSelf, menu.menuConfig.activeSelf, menu.menuHelp.activeSelf));
        // The exit command prints its farewell and sets Engine.quit, rather than closing the host.
        Assert.Equal("bye\n", Run("ButttonExit"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MissingSettingsFileIsWrittenFromTheDefaults()
    {
        // The directory starts empty, so these 32 lines must come from the defaults alone; the
        // third to eighth are the six player names.
        string[] expected = { "4", "2", "Player 1", "Player 2", "Player 3", "Player 4", "Player 5", "Player 6",
            "1", "3", "2", "4", "6", "5", "0", "0", "0", "0", "0", "0", "-1", "-1", "-1", "-1", "0", "1", "0", "1", "2", "3", "0", "0" };
        Assert.Equal(expected, Settings());
    }

    [Fact]
    public void MatchSetupChangesEachChoice()
    {
        // Each setup command returns no text when it succeeds; a name can hold a space.
        Assert.Equal("", Run("ButttonPlay", "set name 0 Ana Maria", "ButtonColor 1", "set type 2 1", "set control 3 1", "set time 4", "set scenary 2"));
        Assert.Equal("Ana Maria", GameSettings.playersName[0]);
        Assert.Equal(GameSettings.PLAYER_COLOR.GREEN, GameSettings.playerColor[1]);
        Assert.Equal(GameSettings.PLAYER_TYPE.IA, GameSettings.playerType[2]);
        Assert.Equal(1, GameSettings.playerKeyboard[3]);
        Assert.Equal(4, GameSettings.matchTime);
        Assert.Contains("arena: Hospital Clinic [Lab]", Run("show"));

        // Without any pads the gamepad toggle is refused with a message.
        Assert.Equal("gamepad is locked or hidden\n", Run("set gamepad 0 on"));
        Run("pads PadA PadB", "set gamepad 0 on", "set control 0 1");
        // With a gamepad on, control 1 picks the second pad, shown as [PadB].
        Assert.Equal(1, GameSettings.playerGamepad[0]);
        Assert.Contains("gamepad on, control PadA [PadB]", Run("show"));
        Run("set gamepad 0 off");
        Assert.Equal(-1, GameSettings.playerGamepad[0]);
        Run("set control 1 2", "set gamepad 1 on");
        // Player 1 had keyboard layout 2, yet turning its gamepad on selects pad 0.
        Assert.Equal(0, GameSettings.playerGamepad[1]);
        Run("set gamepad 1 off");
        // Turning the gamepad off sets it to -1 and keeps the keyboard choice of 2.
        Assert.Equal((-1, 2), (GameSettings.playerGamepad[1], GameSettings.playerKeyboard[1]));
    }

    [Fact]
    public void IaLocksItsRowsControlsAndHumanUnlocksThem()
    {
        var menu = Find<GUIMenu>();
        Run("pads PadA", "ButttonPlay", "set type 1 1");
        Assert.False(menu.controls[1].interactable);
        Assert.False(menu.gamepad[1].interactable);
        // An IA row refuses control changes with a message and not silently.
        Assert.Equal("control is locked or hidden\n", Run("set control 1 2"));
        Run("frames 1");
        // One frame later the gamepad toggle is still locked, so the lock survives a frame.
        Assert.False(menu.gamepad[1].interactable);
        Run("set type 1 0");
        Assert.True(menu.controls[1].interactable && menu.gamepad[1].interactable);
        // With five pads the fourth row's gamepad becomes usable, and setting the pads prints
        // nothing.
        Assert.Equal("", Run("pads P1 P2 P3 P4 P5", "frames 1"));
        Assert.True(menu.gamepad[3].interactable);
    }

    [Fact]
    public void ColourWrapsAfterTheLast()
    {
        GameSettings.playerColor[0] = GameSettings.PLAYER_COLOR.YELLOW;
        Run("ButtonColor 0");
        // From YELLOW the next colour is WHITE, and after it the cycle goes to BLACK, which also
        // sets the button's image.
        Assert.Equal(GameSettings.PLAYER_COLOR.WHITE, GameSettings.playerColor[0]);
        Run("ButtonColor 0");
        Assert.Equal(GameSettings.PLAYER_COLOR.BLACK, GameSettings.playerColor[0]);
        Assert.Equal(Color.black, Find<GUIMenu>().colors[0].image.color);
    }

    [Fact]
    public void PlayerCountHoldsAtItsLimitsAndOnlyItsArenasAreListed()
    {
        Run("AddPlayer");
        // AddPlayer and SubPlayer both leave the count at 4, and only the three arenas for that
        // count are listed.
        Assert.Equal(4, GameSettings.numberOfPlayers);
        Run("SubPlayer");
        Assert.Equal(4, GameSettings.numberOfPlayers);
        Assert.Equal("4/4", Find<GUIMenu>().numPlayers.text);
        Assert.Equal(new[] { "Hospital", "Clinic", "Lab" }, Find<GUIMenu>().scenary.options.Select(o => o.text));
    }

    [Fact]
    public void StartSavesTheChoicesLoadsTheArenaAndTheMenuShowsThemAgain()
    {
        Run("ButttonPlay", "set name 1 Bea", "set type 3 1", "set time 1", "set scenary 1", "ButttonStart");
        // Choosing arena 1 with four players asks for the scene "Clinic_4players".
        Assert.Equal("Clinic_4players", sceneAsked);
        Assert.NotNull(Find<MatchManager>());
        string[] saved = Settings();
        Assert.Equal(32, saved.Length);
        // saved[3] is the second player's name; saved[17], which defaults to 0, must be the value
        // changed by "set type 3 1".
        Assert.Equal(("1", "Bea", "1"), (saved[1], saved[3], saved[17]));

        GameSettings.playersName[1] = "changed";
        // The name changed in memory is replaced by the saved "Bea" when the menu loads the file
        // again.
        Run("ButtonMenu", "ButttonPlay");
        Assert.Equal("Menu", sceneAsked);
        string show = Run("show");
        Assert.Contains("player 1: name \"Bea\"", show);
        Assert.Contains("player 3: name \"Player 4\", colour GREEN, type HUMAN [IA]", show);
        // Time choice 1 is shown as 60, between 0 and 90.
        Assert.Contains("time: 0 [60] 90", show);
    }

    [Fact]
    public void ControllerEasesEachLayoutsAxesAndFiresOneFrameDown()
    {
        Arena(countdown: false);
        var input = Find<Controller>();
        for (int layout = 0; layout < 4; layout++)
        {
            // The asserted values go halfway toward the key each frame: one frame of left gives
            // -0.5, and three frames of up bring it to -0.25, -0.125, -0.0625 while up reaches
            // 0.5, 0.75, 0.875.
            Run($"hold {GameSettings.KeyLeft[layout]} 1");
            Assert.Equal(-0.5f, input.Horizontal(layout), 3);
            Run($"hold {GameSettings.KeyUp[layout]} 3");
            Assert.Equal(-0.0625f, input.Horizontal(layout), 3);
            Assert.Equal(0.875f, input.Vertical(layout), 3);
            Run("frames 20");
            // Twenty idle frames bring the axis back within 0.001 of zero.
            Assert.Equal(0f, input.Vertical(layout), 3);
        }

        Run("hold Space 1");
        // FireDown is true only on the first frame the key is down.
        Assert.Equal((true, true, false), (input.Fire(2), input.FireDown(2), input.FireUp(2)));
        Run("hold Space 1");
        Assert.Equal((true, false, false), (input.Fire(2), input.FireDown(2), input.FireUp(2)));
        Run("frames 1");
        // FireUp is true for the one frame after release and then clears.
        Assert.Equal((false, false, true), (input.Fire(2), input.FireDown(2), input.FireUp(2)));
        Run("frames 1");
        Assert.False(input.FireUp(2));
    }

    [Fact]
    public void GamepadOverridesTheKeyboard()
    {
        Run("pads PadA PadB", "ButttonPlay", "set gamepad 0 on", "set control 0 1");
        Doctor doctor = Arena().doctors[0];
        var input = Find<Controller>();
        Run("axis Horizontal1 1", "hold A 24");
        // The pad's axis decides Horizontal(0) even while A is held on the keyboard.
        Assert.Equal((1f, 0f), (input.Horizontal(0), input.Vertical(0)));
        Run("axis Horizontal1 0", "axis Vertical1 1", "frames 28", "axis Vertical1 0", "hold LeftControl 1");
        // With a gamepad on, LeftControl no longer takes the card, but the pad's button does.
        Assert.Null(doctor.itemCatched);
        Run("hold joystick_2_button_0 1");
        Assert.NotNull(doctor.itemCatched);
    }
}
