/*
 * When this hammer's trigger meets another hammer's, it tells its hammer logic and plays particles
 * if any are assigned.
 */
using UnityEngine;

public class MochiHammerCollide: MonoBehaviour {
    public MochiSwingHammer hammerLogic;
    public ParticleSystem collisionParticles;
    
    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.GetComponent<MochiHammerCollide>() != null) {
            hammerLogic.HammersCollided();
            if (collisionParticles) {
                collisionParticles.Play();
            }
        }
    }
}
