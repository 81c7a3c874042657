/*
 * Drops fruit and spiked hazards from random points between two markers once the audience cheers.
 * Two endless coroutines run side by side, one spawning fruit every timeBetweenSpawns and one
 * spawning hazards every timeBetweenHazards, and RoundOver stops both. The tree shakes and sheds
 * leaves when dropping starts and on 30% of fruit drops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31.MessageKit;
using UnityEngine;

public class FruitSpawner: MonoBehaviour {

    public Transform leftSide, rightSide;
    public float timeBetweenSpawns, timeBetweenHazards;
    public List<GameObject> fruits;
    public List<GameObject> hazards;

    public Animator treeAnimator;
    public ParticleSystem leafParticles;

// MonoBehaviour Methods

    void Start() {
        MessageKit.addObserver(Messages.AudienceCheer, StartFruitDrop);
        MessageKit.addObserver(Messages.RoundOver, EndFruitDrop);
    }

    void OnDestroy() {
        MessageKit.removeObserver(Messages.AudienceCheer, StartFruitDrop);
        MessageKit.removeObserver(Messages.RoundOver, EndFruitDrop);
    }

// Private Methods

    void StartFruitDrop() {
        treeAnimator.SetTrigger("Shake");
        leafParticles.Play();
        StartCoroutine(DropFruitCoroutine());
        StartCoroutine(DropHazardCoroutine());
    }

    void EndFruitDrop() {
        StopAllCoroutines();
    }

    Vector2 GetRandomSpawnLocation() {
        return Vector2Extensions.RandomBetweenVectors(leftSide.position, rightSide.position);
    }

    System.Collections.IEnumerator DropFruitCoroutine() {
        for (;;) {
            // UnityEngine.Random is written out in full because System is also imported and has
            // its own Random type.
            if (UnityEngine.Random.value < 0.3f) {
                treeAnimator.SetTrigger("Shake");
                leafParticles.Play();
            }
            Instantiate(fruits.Random(), GetRandomSpawnLocation(), Quaternion.identity);
            yield return new WaitForSeconds(timeBetweenSpawns);
        }
    }

    System.Collections.IEnumerator DropHazardCoroutine() {
        for (;;) {
            GameObject spawnedHazard = Instantiate(hazards.Random(), GetRandomSpawnLocation(), Quaternion.identity);
            // Each hazard gets a random z rotation between 0 and 360 degrees.
            spawnedHazard.transform.eulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(0f, 360f));
            yield return new WaitForSeconds(timeBetweenHazards);
        }
    }


}
