/*
 * Marks a fruit; collecting it destroys the fruit's object.
 */
using UnityEngine;

public class FruitLogic: MonoBehaviour {

    public void Collect() {
        Destroy(gameObject);
    }

}
