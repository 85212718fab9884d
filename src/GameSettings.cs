/*
 * Holds the match configuration as static state shared across scenes. It covers six-slot arrays of
 * player names, colors, types and input assignments, four keyboard layouts, and lists for display.
 * SaveMatchSettings writes one value per line in a fixed order, and LoadMatchSettings reads them
 * back in the same order. If the file is missing, the load writes the defaults instead. Changing
 * the order or an array length in one method without the other shifts every later line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class GameSettings
{
    public enum PLAYER_TYPE
    {
        HUMAN,
        IA,
        NET
    }
    public enum PLAYER_COLOR
    {
        BLACK,
        BLUE,
        RED,
        MAGENTA,
        GREEN,
        CYAN,
        YELLOW,
        WHITE
    }
    /// <summary>
    /// Dock joins these names into card strings that must equal Deck's entries: VIRUS plus RED
    /// gives "VIRUSRED". Renaming a member breaks that match.
    /// </summary>
    public enum ITEM_TYPE
    {
        NULL = -1,
        ORGAN = 0,
        MEDICINE = 1,
        VIRUS = 2
    }
    public enum ITEM_COLOR
    {
        RED,
        GREEN,
        BLUE,
        YELLOW,
        MULTI
    }

    public static int musicTrack = -1;

    public static string[] aiNames = { "June", "Poco", "SanchoV", "Neco", "Katu", "IceVAN", "Trobo", "Trine", "Joel", "Pica", "Sato", "Fuji", "Preco", "Kaba", "Truka", "Tracy", "Maca", "TriNati" };
    public static int aiNameIndex = 0;

    /// <summary>
    /// Min and max are both 4, so loading clamps any saved player count to 4.
    /// </summary>
    public static int minOfPlayers = 4;
    public static int maxOfPlayers = 4;
    public static int numberOfDocks = 4;

    public static string matchSettingsFile = "MatchSetting.dat";

    public static int numberOfPlayers = 4;
    public static int matchTime = 2;
    public static string[] playersName = new string[6] { "Player 1", "Player 2", "Player 3", "Player 4", "Player 5", "Player 6" };
    public static GameSettings.PLAYER_COLOR[] playerColor = new GameSettings.PLAYER_COLOR[6] { GameSettings.PLAYER_COLOR.BLUE, GameSettings.PLAYER_COLOR.MAGENTA, GameSettings.PLAYER_COLOR.RED, GameSettings.PLAYER_COLOR.GREEN, GameSettings.PLAYER_COLOR.YELLOW, GameSettings.PLAYER_COLOR.CYAN };
    public static GameSettings.PLAYER_TYPE[] playerType = new GameSettings.PLAYER_TYPE[6] { GameSettings.PLAYER_TYPE.HUMAN, GameSettings.PLAYER_TYPE.HUMAN, GameSettings.PLAYER_TYPE.HUMAN, GameSettings.PLAYER_TYPE.HUMAN, GameSettings.PLAYER_TYPE.HUMAN, GameSettings.PLAYER_TYPE.HUMAN };
    /// <summary>
    /// An entry of -1 means keyboard, and 0 or more selects a gamepad. By default players 1–4 use
    /// layouts 0–3 and players 5 and 6 use gamepads 0 and 1. While a gamepad is set, the player's
    /// playerKeyboard entry is not read.
    /// </summary>
    public static int[] playerGamepad = new int[6] { -1, -1, -1, -1, 0, 1 };
    public static int[] playerKeyboard = new int[6] { 0, 1, 2, 3, 0, 0 };

    /// <summary>
    /// This count must not exceed the four entries of each Key array, since Controller indexes
    /// those arrays by layout.
    /// </summary>
    public static int numberOfKeyboardLayouts = 4;
    public static KeyCode[] KeyLeft = { KeyCode.A, KeyCode.LeftArrow, KeyCode.J, KeyCode.Keypad4 };
    public static KeyCode[] KeyRight = { KeyCode.D, KeyCode.RightArrow, KeyCode.L, KeyCode.Keypad6 };
    public static KeyCode[] KeyUp = { KeyCode.W, KeyCode.UpArrow, KeyCode.I, KeyCode.Keypad8 };
    public static KeyCode[] KeyDown = { KeyCode.S, KeyCode.DownArrow, KeyCode.K, KeyCode.Keypad5 };
    public static KeyCode[] KeyFire = { KeyCode.LeftControl, KeyCode.RightControl, KeyCode.Space, KeyCode.KeypadEnter };

    /// <summary>
    /// These are display labels in the same index order as the Key arrays.
    /// </summary>
    public static List<string> keyLayout = new List<string>() { "WSAD+LeftCrtl", "Arrows+RightCtrl", "IKJL+Space", "8546+Enter(numpad)" };

    /// <summary>
    /// Indexed by (int)PLAYER_COLOR, so it must keep the enum's order.
    /// </summary>
    public static Color[] playerColours = new Color[8] { Color.black, Color.blue, Color.red, Color.magenta, Color.green, Color.cyan, Color.yellow, Color.white };
    public static List<string> playerTypes = new List<string>() { "HUMAN", "IA" };
    public static List<string> timeValues = new List<string>() { "0", "60", "90", "120", "180", "240" };

    public static void SaveMatchSettings()
    {
        // The relative path resolves against the working directory. This constructor overwrites
        // any existing file.
        StreamWriter sw = new StreamWriter(matchSettingsFile);
        sw.WriteLine(numberOfPlayers);
        sw.WriteLine(matchTime);

        foreach (string s in playersName)
            sw.WriteLine(s);
        foreach (GameSettings.PLAYER_COLOR c in playerColor)
            sw.WriteLine((UInt32)c);
        foreach (GameSettings.PLAYER_TYPE t in playerType)
            sw.WriteLine((UInt32)t);
        foreach (int g in playerGamepad)
            sw.WriteLine(g);
        foreach (int k in playerKeyboard)
            sw.WriteLine(k);

        sw.Close();
    }
    public static void LoadMatchSettings()
    {
        // When the file is missing, this load writes the current defaults to create it.
        if (File.Exists(matchSettingsFile))
        {
            using StreamReader sr = new StreamReader(matchSettingsFile);
            // int.Parse throws on a non-numeric line, and a truncated file hands it null, which
            // also throws.
            numberOfPlayers = int.Parse(sr.ReadLine());
            if (numberOfPlayers < minOfPlayers) numberOfPlayers = minOfPlayers;
            if (numberOfPlayers > maxOfPlayers) numberOfPlayers = maxOfPlayers;
            
                matchTime = int.Parse(sr.ReadLine());
            

            // The loops run over the current array lengths of 6, so a complete file has 2 + 5×6 =
            // 32 lines.
            for (int i = 0; i < playersName.Length; i++)
                playersName[i] = sr.ReadLine();
            for (int i = 0; i < playerColor.Length; i++)
                playerColor[i] = (GameSettings.PLAYER_COLOR)int.Parse(sr.ReadLine());
            for (int i = 0; i < playerType.Length; i++)
                playerType[i] = (GameSettings.PLAYER_TYPE)int.Parse(sr.ReadLine());
            for (int i = 0; i < playerGamepad.Length; i++)
                playerGamepad[i] = int.Parse(sr.ReadLine());
            for (int i = 0; i < playerKeyboard.Length; i++)
                playerKeyboard[i] = int.Parse(sr.ReadLine());


            sr.Close();
        }
        else SaveMatchSettings();
    }
}
