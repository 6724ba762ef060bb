/*
 * Spins the menu car about its up axis at 90 degrees per second while ChangeCameraPosition marks
 * it selected, otherwise holds its starting rotation.
 */
using UnityEngine;

public class RotateCar : MonoBehaviour {

    public bool isRotating;

    Quaternion startRot;

	void Start () {
        startRot = transform.rotation;
	}
	
	void Update () {
       
        if (isRotating)
            transform.RotateAround(transform.position, transform.up, Time.deltaTime * 90f);
        else
            transform.rotation = startRot;

    }
}
