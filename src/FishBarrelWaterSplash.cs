/*
 * Plays a splash sound and particles where an object crosses the water surface, both when it
 * enters the trigger and when it leaves.
 */
using UnityEngine;

public class FishBarrelWaterSplash: MonoBehaviour {

    public SoundEffectRandomizer waterSplashAudio;
    public ParticleSystem splashParticles;
    public float yPositionCutoff;

    void OnTriggerEnter2D(Collider2D collision) {
        PlayEffect(collision.transform);
    }
    void OnTriggerExit2D(Collider2D collision) {
        PlayEffect(collision.transform);
    }

    void PlayEffect(Transform collisionLocation) {
        // Objects below yPositionCutoff make no splash.
        if (collisionLocation.position.y < yPositionCutoff) {
            return;
        }
        Vector3 particleLocation = splashParticles.transform.position;
        // Only x follows the object; the particles keep their own height.
        particleLocation.x = collisionLocation.position.x;
        splashParticles.transform.position = particleLocation;
        splashParticles.Play();
        waterSplashAudio.Play();
    }
}
