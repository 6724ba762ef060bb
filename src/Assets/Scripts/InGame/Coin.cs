/*
 * A pickup that spins in place and, when the player touches its trigger, adds one coin to the
 * run's count through GameController and destroys itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

    private GameController gc;
	
	void Start () {

        gc = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();

	}

    void Update()
    {
        // The rotation step runs only every fourth frame, so the spin advances in jumps rather
        // than smoothly.
        if(Time.frameCount % 4 == 0)
            transform.RotateAround(transform.position, transform.up, Time.deltaTime * 360f);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            gc.AddCoin();
            Destroy(gameObject);
        }

    }
}
