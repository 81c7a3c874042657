using UnityEngine;

public class FruitBasketHit: MonoBehaviour {

    public IntReference playerNumber;
    public CameraShake cameraShake;

    // This is called from the FruitSpikeHit
    public void Hit() {
        // Rumbles the hit player's controller and shakes the camera.
        Controllers.RumbleController(playerNumber.Value, 0.8f, 0.2f);
        cameraShake.Shake(0.25f, 0.1f);
    }

}
