using UnityEngine;

public class FruitSpikeHit: MonoBehaviour {

    public SoundEffectRandomizer hitSound;
    public float knockback = 20f;

    void OnCollisionEnter2D(Collision2D collision) {
        // Searches parents so a hit on any child collider of a basket counts.
        FruitBasketHit fruitBasketHit = collision.gameObject.GetComponentInParent<FruitBasketHit>();
        if (fruitBasketHit) {
            // do effects on hitting hit
            fruitBasketHit.Hit();
            hitSound.Play();

            // shoot fruits everywhere
            Rigidbody2D[] allRBs = fruitBasketHit.GetComponentsInChildren<Rigidbody2D>();
            // Every rigidbody under the basket is pushed away from the spike along the first
            // contact point's direction.
            Vector2 hitDirection = collision.contacts[0].point - (Vector2)transform.position;
            foreach (Rigidbody2D rb in allRBs) {
                rb.AddForce(hitDirection.normalized * knockback, ForceMode2D.Impulse);
            }
        }
    }
}
