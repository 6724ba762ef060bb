using UnityEngine;

public class Wheels : MonoBehaviour {

	// Update is called once per frame
	void Update () {

        // Spins about 2000 degrees per second around the wheel's own right axis.
        transform.RotateAround(transform.position, transform.right, Time.deltaTime * 2000);
	
	}
}
