/*
 * Acts as a knife trigger that reports a hit, carrying the knife owner's number, to any
 * ChopCropDeath it touches.
 */
using UnityEngine;

public class ChopCropKnifeHit : MonoBehaviour
{
    public IntReference playerNumber;

    void OnTriggerEnter2D(Collider2D collision)
    {
        ChopCropDeath chopCropDeath = collision.gameObject.GetComponent<ChopCropDeath>();
        if (chopCropDeath)
        {
            chopCropDeath.Hit(playerNumber.Value);
        }
    }
}
