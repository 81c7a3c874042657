/*
 * Adds a coroutine to AudioSource that fades its volume linearly to a target over a given time;
 * callers must run it with StartCoroutine for it to advance.
 */
using System.Collections;
using UnityEngine;

public static class AudioSourceExtensions
{
    public static IEnumerator ChangeVolumeCoroutine(this AudioSource audioSource, float newVolume, float timeToNewVolume)
    {
        var startingVolume = audioSource.volume;
        var timer = 0f;

        // A time of zero or less skips the loop and jumps straight to the target. Example: 1 to 0
        // over 2 s reads 0.75 when the timer is at 0.5.
        while (timer < timeToNewVolume)
        {
            audioSource.volume = Mathf.Lerp(startingVolume, newVolume, timer / timeToNewVolume);
            timer += Time.deltaTime;

            yield return new WaitForFixedUpdate();
        }

        // The loop ends before the lerp fraction reaches 1, so this snaps to the exact target.
        audioSource.volume = newVolume;
    }
}
