/*
 * Runs the car menu: the camera glides between six showroom points, each car can be unlocked with
 * saved coins, and Play stores the chosen car number for the game scene. Unlock flags are saved
 * under the car number as a string, with car 1 forced unlocked. CheckUI swaps the locked or
 * unlocked UI, sets the price and shows the coin total, both on demand and every half second.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeCameraPosition : MonoBehaviour {

    /// <summary>
    /// GetComponentsInChildren includes the parent itself at index 0, so the six points are at
    /// indexes 1 to 6.
    /// </summary>
    private Transform[] positions;
    /// <summary>
    /// Indexed by the same target, so it needs entries up to index 6.
    /// </summary>
    public RotateCar[] cars;

    public GameObject[] lockedCar;
    public GameObject[] unlockedCar;

    public Text coins;
    public Text priceText;

    int price;

    Vector3 velocity = Vector3.forward;
    /// <summary>
    /// Runs from 1 to 6 and is also the car number stored for the game scene.
    /// </summary>
    int target = 1;

	// Use this for initialization
	void Start () {
        positions = GameObject.Find("Positions").transform.GetComponentsInChildren<Transform>();

        PlayerPrefs.SetInt("1", 1);

        // The repeated refresh keeps the coin label current, for instance after a rewarded ad adds
        // coins.
        InvokeRepeating("CheckUI", 0f, 0.5f);

    }
	
	// Update is called once per frame
	void Update () {
        transform.position = Vector3.SmoothDamp(transform.position, positions[target].position, ref velocity, 0.5f);
        transform.rotation = Quaternion.Lerp(transform.rotation, positions[target].rotation, Time.deltaTime * 2f);
	}

    public void ChangeTarget(bool add)
    {
        // Stops the old car spinning before moving on so only the shown car turns.
        cars[target].isRotating = false;

        if (add)
        {
            // Wraps around: next from 6 goes to 1, previous from 1 goes to 6.
            if (target == 6)
            {
                target = 1;
            }
            else
                target++;
        }
        else
        {
            if (target == 1)
            {
                target = 6;
            }
            else
                target--;
        }

        cars[target].isRotating = true;

        CheckUI();

    }

    public void BuyCar()
    {
        // Uses the price from the last CheckUI; with 1200 coins, car 4 at 1500 is not bought and
        // nothing changes.
        if (PlayerPrefs.GetInt("Coins") >= price)
        {
            int coin = PlayerPrefs.GetInt("Coins");
            coin -= price;
            PlayerPrefs.SetInt("Coins", coin);
            PlayerPrefs.SetInt(target.ToString(), 1);
            CheckUI();
        }
    }

    void CheckUI()
    {
        if (PlayerPrefs.GetInt(target.ToString()) == 1)
        {
            foreach (GameObject obj in unlockedCar)
            {
                obj.SetActive(true);
            }
            foreach (GameObject obj in lockedCar)
            {
                obj.SetActive(false);
            }
        }
        else
        {
            foreach (GameObject obj in unlockedCar)
            {
                obj.SetActive(false);
            }
            foreach (GameObject obj in lockedCar)
            {
                obj.SetActive(true);
            }
        }

        // Car 1 and any other number fall to a price of 0.
        switch (target)
        {
            case 2:
                price = 500;
                break;
            case 3:
                price = 1000;
                break;
            case 4:
                price = 1500;
                break;
            case 5:
                price = 2000;
                break;
            case 6:
                price = 3000;
                break;
            default:
                price = 0;
                break;
        }

        priceText.text = price.ToString();
        coins.text = PlayerPrefs.GetInt("Coins").ToString();

    }

    public void Play()
    {
        PlayerPrefs.SetInt("Car", target);

        Application.LoadLevel(1);
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void RAds()
    {
        Ads.ShowRewardedAd();
    }

}
