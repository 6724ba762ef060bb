/*
 * While the object is enabled, pulses its CanvasGroup alpha down to about 0.3 and back up to about
 * 0.9 at one unit per second, looping forever; each enable starts the loop again.
 */
using UnityEngine;
using System.Collections;

public class FadeInFadeOut : MonoBehaviour {

    void OnEnable()
    {
        StartCoroutine(DoFade());
    }

    private IEnumerator DoFade()
    {
        CanvasGroup cg = GetComponent<CanvasGroup>();

        while (true)
        {
            while (cg.alpha > 0.3f)
            {
                cg.alpha -= Time.deltaTime;
                yield return null;
            }

            while (cg.alpha < 0.9f)
            {
                cg.alpha += Time.deltaTime;
                yield return null;
            }
        }

    }

}
