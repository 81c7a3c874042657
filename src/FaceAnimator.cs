/*
 * Makes the face blink forever at random intervals, sometimes with a weird blink. It does this by
 * firing triggers on the face animator from a coroutine begun at start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FaceAnimator : MonoBehaviour
{
    public Animator _faceAnimator;
    public Animator _mouthAnimator;

    void Start()
    {
        StartCoroutine(BlinkCoroutine());
    }

    IEnumerator BlinkCoroutine()
    {
        while(true)
        {
            // wait for blink
            yield return new WaitForSeconds(Random.Range(1.5f, 7.2f));

            // randomized chance for weird blink
            if (Random.value < 0.2f)
            {
                // Random.value below 0.2 gives about one weird blink in five.
                _faceAnimator.SetTrigger("WeirdBlink");
            } else
            {
                _faceAnimator.SetTrigger("Blink");
            }       
        }
    }
}
