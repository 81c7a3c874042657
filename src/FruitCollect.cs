/*
 * A player's basket trigger: each fruit that enters is popped with sound and particles, destroyed,
 * and earns this player one point through an AddPoint message.
 */
using Prime31.MessageKit;
using UnityEngine;

public class FruitCollect: MonoBehaviour {

    public IntReference playerNumber;
    public ParticleSystem collectParticles;

    public SoundEffectRandomizer popSound;
	
    void OnTriggerEnter2D(Collider2D collision) {
        FruitLogic fruit = collision.GetComponent<FruitLogic>();
        if (fruit) {
            popSound.Play();
            collectParticles.Play();
            fruit.Collect();
            MessageKit<int, int>.post(Messages.AddPoint, playerNumber.Value, 1);
        }
    }

}
