/*
 * Counts knife hits from other players. Each hit plays particles and rumbles, and the sprite
 * changes as hits remain. The last hit posts this player's loss and destroys the object.
 */
using UnityEngine;
using Rewired;
using Prime31.MessageKit;

public class ChopCropDeath : MonoBehaviour
{
    public IntReference playerNumber;
    public int hitsUntilDeath = 3;

    public ParticleSystem hitParticles;
    public ParticleSystem deadParticles;

    public SpriteRenderer bodySprite;
    public Sprite firstHitSprite;
    public Sprite secondHitSprite;

    public void Hit(int knifePlayerNumber)
    {
        // A player's own knife never damages them.
        if (knifePlayerNumber == playerNumber.Value) return;

        hitsUntilDeath--;
        if (hitsUntilDeath <= 0)
        {
            // Detaching the particle systems keeps them alive and playing after Destroy removes
            // this object.
            deadParticles.transform.parent = null;
            deadParticles.Play();
            hitParticles.transform.parent = null;
            hitParticles.Play();
            Controllers.RumbleController(playerNumber.Value, 1f, 0.5f);

            // Broadcasts this player's number as a loss just before destruction.
            MessageKit<int>.post(Messages.LoserAcknowledged, playerNumber.Value);
            Destroy(gameObject);
        }
        else
        {
            hitParticles.Play();
            Controllers.RumbleController(playerNumber.Value, 0.4f, 0.3f);

            // With the default of 3, the first hit leaves 2 and shows firstHitSprite, the second
            // leaves 1 and shows secondHitSprite, and the third is fatal.
            if(hitsUntilDeath == 2)
            {
                bodySprite.sprite = firstHitSprite;
            } else if (hitsUntilDeath == 1)
            {
                bodySprite.sprite = secondHitSprite;
            }
        }
    }
}
