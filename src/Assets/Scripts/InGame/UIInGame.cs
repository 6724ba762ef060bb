/*
 * Pause, resume and quit buttons for a run. Pause freezes game time and the engine sound, Resume
 * restores both, and Exit banks the run's coins into the saved total before loading the menu
 * scene.
 */
using UnityEngine;

public class UIInGame : MonoBehaviour {

    public GameObject pausePanel;
    public GameObject button;

    public void Pause()
    {
        Time.timeScale = 0f;
        pausePanel.SetActive(true);

        button.SetActive(false);

        GameObject.FindGameObjectWithTag("Player").GetComponent<MovePlayer>().engine.Pause();
    }

    public void Resume()
    {
        Time.timeScale = 1f;
        pausePanel.SetActive(false);

        button.SetActive(true);

        GameObject.FindGameObjectWithTag("Player").GetComponent<MovePlayer>().engine.UnPause();
    }

    public void Exit()
    {
        int coins = GameObject.Find("GameController").GetComponent<GameController>().coins;

        int totalCoins = PlayerPrefs.GetInt("Coins");
        PlayerPrefs.SetInt("Coins", coins + totalCoins);

        // Time speed is reset before leaving so the menu does not load frozen after a pause.
        Time.timeScale = 1f;                                      
        Application.LoadLevel(0);
     
    }

}
