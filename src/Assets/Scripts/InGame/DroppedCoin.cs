/*
 * A coin thrown out when the player pays coins after hitting an obstacle; it flies off and is
 * removed after two seconds.
 */
using UnityEngine;

public class DroppedCoin : MonoBehaviour {


	// Use this for initialization
	void Start () {

        float xDir;

        // Picks left or right with equal odds, then a sideways speed of 8 to 10 units per second.
        if (UnityEngine.Random.Range(0, 2) == 1)
            xDir = UnityEngine.Random.Range(-10f, -8f);
        else
            xDir = UnityEngine.Random.Range(8f, 10f);

        gameObject.GetComponent<Rigidbody>().velocity = new Vector3(xDir, UnityEngine.Random.Range(3f, 5f), 15);

        Destroy(gameObject, 2f);

	}


}
