/*
 * Sits on a level segment and, the first time the player enters its trigger, spawns the next
 * segment 459 units further along z from its parent, then destroys its parent seven seconds later.
 */
using UnityEngine;

public class LevelInstantiator : MonoBehaviour {

    private Transform level;
    private GameObject nextLevel;

    /// <summary>
    /// Cleared after the first spawn so repeated trigger contacts add no extra segments.
    /// </summary>
    private bool triggerOnce = true;

	void Start () {

        level = transform.parent;
        nextLevel = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().level;

	}

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && triggerOnce)
        {

            Invoke("DeleteThisOne", 7f);

            Instantiate(nextLevel, new Vector3(level.position.x, level.position.y, level.position.z + 459f), Quaternion.identity);

            triggerOnce = false;
        }
    }

    void DeleteThisOne()
    {
        Destroy(level.gameObject);
    }

}
