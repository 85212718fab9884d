/*
 * Each frame, reads the held keys of every keyboard layout into smoothed axis values and fire
 * flags. It then answers per-player queries by sending each player either to a gamepad or to a
 * cached layout. Start sizes the arrays from GameSettings.numberOfKeyboardLayouts, so no query may
 * run before Start. A player whose playerGamepad entry is zero or more reads Input axes and
 * joystick button 0. Any other player reads the layout that the player's playerKeyboard entry
 * selects.
 */
using UnityEngine;

public class Controller : MonoBehaviour
{
    /// <summary>
    /// This is the Lerp rate for the keyboard axes. With gravity 30 and a 0.02 s frame, t is 0.6,
    /// so a held key moves the axis 60% of the way to ±1 each frame. Mathf.Lerp clamps t at 1, so
    /// on a long frame the axis snaps to its target.
    /// </summary>
    public float gravity = 30f;
    float[] horizontal;
    float[] vertical;
    bool[] fire;
    bool[] fireDown;
    bool[] fireUp;
	// Use this for initialization
	void Start () 
    {
        horizontal = new float[GameSettings.numberOfKeyboardLayouts];
        vertical = new float[GameSettings.numberOfKeyboardLayouts];
        fire = new bool[GameSettings.numberOfKeyboardLayouts];
        fireDown = new bool[GameSettings.numberOfKeyboardLayouts];
        fireUp = new bool[GameSettings.numberOfKeyboardLayouts];
    }
	
	// Update is called once per frame
	void Update () 
    {
        // The layout count must not exceed the length of the GameSettings key arrays, because
        // every array is indexed by layout.
        for (int i = 0; i < GameSettings.numberOfKeyboardLayouts; i++)
        {
            //Eje X
            if (Input.GetKey(GameSettings.KeyLeft[i]))
                horizontal[i] = Mathf.Lerp(horizontal[i], -1f, gravity * Time.deltaTime);
            // When both keys are held, the two Lerps run in turn and the right one applies last.
            // With t 0.6 and a start of 0, the value goes to -0.6 and then to 0.36.
            if (Input.GetKey(GameSettings.KeyRight[i]))
                horizontal[i] = Mathf.Lerp(horizontal[i], 1f, gravity * Time.deltaTime);
            // The axis decays toward 0 only when neither key of the pair is held.
            if (!Input.GetKey(GameSettings.KeyLeft[i]) && !Input.GetKey(GameSettings.KeyRight[i]))
                horizontal[i] = Mathf.Lerp(horizontal[i], 0f, gravity * Time.deltaTime);

            //Eje Y
            if (Input.GetKey(GameSettings.KeyDown[i]))
                vertical[i] = Mathf.Lerp(vertical[i], -1f, gravity * Time.deltaTime);
            if (Input.GetKey(GameSettings.KeyUp[i]))
                vertical[i] = Mathf.Lerp(vertical[i], 1f, gravity * Time.deltaTime);
            if (!Input.GetKey(GameSettings.KeyDown[i]) && !Input.GetKey(GameSettings.KeyUp[i]))
                vertical[i] = Mathf.Lerp(vertical[i], 0f, gravity * Time.deltaTime);

            //Fire
            fire[i] = Input.GetKey(GameSettings.KeyFire[i]);
            fireDown[i] = Input.GetKeyDown(GameSettings.KeyFire[i]);
            fireUp[i] = Input.GetKeyUp(GameSettings.KeyFire[i]);
        }
	}
    public float Horizontal(int _player)
    {
        if (GameSettings.playerGamepad[_player] >= 0)
            return Input.GetAxis("Horizontal" + GameSettings.playerGamepad[_player]);
        return horizontal[GameSettings.playerKeyboard[_player]];
    }
    public float Vertical(int _player)
    {
        if (GameSettings.playerGamepad[_player] >= 0)
            return Input.GetAxis("Vertical" + GameSettings.playerGamepad[_player]);
        return vertical[GameSettings.playerKeyboard[_player]];
    }
    public bool Fire(int _player)
    {
        if (GameSettings.playerGamepad[_player] >= 0)
            return Input.GetKey("joystick " + (GameSettings.playerGamepad[_player] + 1) + " button 0");
        return fire[GameSettings.playerKeyboard[_player]];
    }
    public bool FireDown(int _player)
    {
        if (GameSettings.playerGamepad[_player] >= 0)
            return Input.GetKeyDown("joystick " + (GameSettings.playerGamepad[_player] + 1) + " button 0");
        return fireDown[GameSettings.playerKeyboard[_player]];
    }
    public bool FireUp(int _player)
    {
        if (GameSettings.playerGamepad[_player] >= 0)
            return Input.GetKeyUp("joystick " + (GameSettings.playerGamepad[_player] + 1) + " button 0");
        return fireUp[GameSettings.playerKeyboard[_player]];
    }
}
