/*
 * Holds the coin count for the current run, spawns the car chosen in the menu and keeps the coin
 * label in step. MovePlayer calls AddCoin via Coin, RemoveCoins on obstacle hits and FailActivated
 * on a wall hit, which banks the run's coins into the saved total and shows the fail object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

    public GameObject level;
    public GameObject fail;
    public int coins;
    public Text coinsText;

    public GameObject[] cars;

    public AudioSource bip;

	// Use this for initialization
	void Start () {

        coins = 0;

        // "Car" holds the menu's 1-based car number, so car 3 spawns cars[2].
        Instantiate(cars[PlayerPrefs.GetInt("Car") - 1]);

        SendToUI();
	
	}

    public void AddCoin()
    {
        coins++;

        bip.Play();

        SendToUI();

    }

    /// <summary>
    /// Charges three coins only when at least three are held; otherwise the count is unchanged and
    /// false tells the caller not to drop a coin.
    /// </summary>
    public bool RemoveCoins()
    {
        if (coins >= 3)
        {
            coins -= 3;
            SendToUI();

            return true;
        }
        else
            return false;
    }

    public void FailActivated()
    {
        int totalCoins = PlayerPrefs.GetInt("Coins");
        totalCoins += coins;
        PlayerPrefs.SetInt("Coins", totalCoins);

        fail.SetActive(true);
    }

    void SendToUI()
    {
        coinsText.text = coins.ToString();
    }

}
