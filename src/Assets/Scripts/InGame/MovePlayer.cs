/*
 * Drives the player's car forward with steering, plays a shifting engine sound and reacts to hits.
 * Update moves the rigidbody by position each frame while alive, then zeroes its physics motion.
 * EngineSound raises pitch until it passes a random limit, then runs EngineSlowing for 0.3 seconds
 * to imitate a gear change. Hitting a wall ends the run through GameController; hitting an
 * obstacle knocks it away and costs coins.
 */
using UnityEngine;
using System.Collections;

public class MovePlayer : MonoBehaviour {

    private GameController gc;

    public GameObject fail;

    public GameObject droppedCoin;

    public float maxSpeed;

    public float speed;

    private Rigidbody rb;

    public AudioSource engine;
    public AudioSource gear;

    public AudioSource obstacle1;
    public AudioSource obstacle2;

    bool isAlive = true;

    public float maxPitch = 2f;

    void Start () {

        gc = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();

        rb = GetComponent<Rigidbody>();

        maxSpeed = 0.6f;

        StartCoroutine(EngineSound());

    }

	
	void Update () {

        if (isAlive)
        {
            if (speed < maxSpeed)
            {
                // Speed gains a quarter per second, so it reaches the 0.6 cap set in Start after
                // about 2.4 seconds.
                speed += Time.deltaTime / 4f;
            }

            float horizontalAxis = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");

            // The full steering axis of 1 gives sideways motion at two thirds of the forward step.
            rb.MovePosition(transform.position + (Vector3.forward + Vector3.right * horizontalAxis / 1.5f) * speed);

            // The car turns toward a yaw of up to 30 degrees in the steering direction.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, horizontalAxis * 30f, transform.rotation.eulerAngles.z)), Time.deltaTime * 20f);

            // Clearing physics motion keeps collisions from pushing the car off its scripted path.
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
        }
	
	}

    IEnumerator EngineSound()
    {
        while (true)
        {

            if (engine.pitch > maxPitch)
            {
                if(!gear.isPlaying)
                    gear.Play();

                // Started by name so the matching StopCoroutine by name can end it after 0.3
                // seconds.
                StartCoroutine("EngineSlowing");
                yield return new WaitForSeconds(0.3f);
                StopCoroutine("EngineSlowing");

                gear.Stop();

                // Each shift picks a new limit between 1.5 and 2, varying how long the pitch
                // climbs before the next shift.
                maxPitch = UnityEngine.Random.Range(1.5f, 2f);
            }
            else
            {
                engine.pitch += Time.deltaTime / 3f;
            }


            yield return null;
        }

    }


    IEnumerator EngineSlowing()
    {
        while (true)
        {
            if (engine.pitch > 0.4f)
            {
                // Pitch falls two per second but stops lowering once it is at or below 0.4.
                engine.pitch -= Time.deltaTime * 2f;
            }
            yield return null;
        }

    }


    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Wall")
        {
            isAlive = false;

            // Freeing constraints and enabling gravity lets the car tumble as it bounces up and
            // back.
            rb.constraints = RigidbodyConstraints.None;

            rb.useGravity = true;
            rb.velocity = new Vector3(0, 2f, -3f);

            gc.FailActivated();
            engine.Stop();

            // Uses whichever of the two sources is free so a new hit does not cut off a sound
            // still playing.
            if (obstacle1.isPlaying)
            {
                obstacle2.pitch = 0.5f;
                obstacle2.Play();
            }
            else
            {
                obstacle1.pitch = 0.5f;
                obstacle1.Play();
            }
        }
        else if(collision.gameObject.tag == "Obstacle")
        {
            collision.rigidbody.velocity = new Vector3(UnityEngine.Random.Range(-8f, 8f), 7f, UnityEngine.Random.Range(15f, 20f));

            // Ignoring further contact stops one obstacle from being hit twice.
            Physics.IgnoreCollision(collision.collider, gameObject.GetComponent<Collider>());



            if (obstacle1.isPlaying)
            {
                obstacle2.Play();
            }
            else
            {
                obstacle1.Play();
            }

            // A coin is only dropped when three coins were actually paid.
            if (gc.RemoveCoins())
            {
                Instantiate(droppedCoin, transform.position + Vector3.up, transform.rotation);
            }

        }

    }

}
