/*
 * When enabled on failure, slows the game to half speed, then shows an ad and returns to the menu
 * scene.
 */
using UnityEngine;

public class Fail : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Time.timeScale = 0.5f;

        // Invoke counts scaled time, so at 0.5 speed the one second takes about two real seconds.
        Invoke("GoToMenu", 1f);

	}

     void GoToMenu() {
        Ads.ShowAd();

        Time.timeScale = 1f;                                      

        Application.LoadLevel(0);

     }

}
