/*
 * Shows and hides the match's HUD panels (game over, message, pause) and sets the time text; Start
 * hides all three panels. The button handlers play a click through the object's AudioSource.
 * BotonContinue resumes play by calling Unpause on the first MatchManager it finds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GUIMatch : MonoBehaviour
{
    public GameObject gameOver;
    public Text textGameOverMessage;

    public GameObject message;
    public Text textMessageMessage;

    public Text textTime;

    public GameObject pause;

    public AudioClip sndBoton;
    // Use this for initialization
    void Start()
    {
        HideGameOver();
        HideMessage();
        pause.SetActive(false);
    }
    /// <summary>
    /// The time arrives as a ready-formatted string and is shown as given.
    /// </summary>
    public void SetTime(string _time)
    {
        textTime.text = _time;
    }
    public void ShowMessage(string _message)
    {
        textMessageMessage.text = _message;
        message.SetActive(true);
    }
    public void HideMessage()
    {
        message.SetActive(false);
    }
    public void ShowGameOver(string _message)
    {
        textGameOverMessage.text = _message;
        gameOver.SetActive(true);
    }
    public void HideGameOver()
    {
        gameOver.SetActive(false);
    }
    public void ButtonMenu()
    {
        SceneManager.LoadScene("Menu");
        GetComponent<AudioSource>().PlayOneShot(sndBoton);
    }
    /// <summary>
    /// This only shows the panel; closing it and unpausing go through BotonContinue.
    /// </summary>
    public void ShowPause()
    {
        GetComponent<AudioSource>().PlayOneShot(sndBoton);
        pause.SetActive(true);
    }
    public void BotonContinue()
    {
        pause.SetActive(false);
        FindObjectOfType<MatchManager>().Unpause();
        GetComponent<AudioSource>().PlayOneShot(sndBoton);
    }
}
