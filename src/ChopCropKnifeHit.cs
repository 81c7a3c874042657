using UnityEngine;

public class ChopCropKnifeHit : MonoBehaviour
{
    public IntReference playerNumber;

    void OnTriggerEnter2D(Collider2D collision)
    {
        ChopCropDeath cCD = collision.gameObject.GetComponent<ChopCropDeath>();
        if (cCD)
        {
            // Passes the knife owner's number so that Hit can ignore self-hits.
            cCD.Hit(playerNumber.Value);
        }
    }
}
