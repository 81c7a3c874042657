using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a random clip from its list at a random pitch, so repeated effects don't sound the same.
/// </summary>
public class SoundEffectRandomizer : MonoBehaviour
{
    public AudioSource audioSource;
    public List<AudioClip> soundEffects;
    public Vector2 pitchVariation = new Vector2(0.9f, 1.1f);

    public void Play()
    {
        audioSource.clip = soundEffects.Random();
        audioSource.pitch = pitchVariation.RandomBetweenEnds();
        audioSource.Play();
    }
}
