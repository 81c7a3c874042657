/*
 * Runs one wheat plot through planting, growing and cutting. Touching its trigger plants a seed
 * when the plot is empty. GrowCoroutine then steps through seed, sprout, plant and wheat sprites,
 * fading the dirt colour at each stage, and marks the plot ready. CutWheat clears the plant, posts
 * one point for the cutting player through MessageKit and replants straight away. wheatState is
 * the single gate that keeps these steps in order.
 */
using System.Collections.Generic;
using System.Collections;
using Prime31.MessageKit;
using UnityEngine;

public class WheatLogic : MonoBehaviour
{
    enum WheatState { ReadyToPlant, Growing, ReadyToCut }

    [Space]
    public SpriteRenderer plantSpriteRenderer;
    public List<Sprite> seedSprites;
    public List<Sprite> sproutSprites;
    public List<Sprite> plantSprites;
    public List<Sprite> wheatSprites;

    [Space]
    public SpriteRenderer dirtSpriteRenderer;
    public Color seedColor;
    public Color dirtColor;
    public Color grassColor;
    public Color plantColor;
    public Color wheatColor;

    [Space]
    public Animator wheatAnimator;
    public ParticleSystem cutParticles;

    /// <summary>
    /// Moves ReadyToPlant, Growing, ReadyToCut, then back to ReadyToPlant on a cut.
    /// </summary>
    WheatState wheatState;

    /// <summary>
    /// Delay between stages; at 0.5 the plot becomes cuttable 1.5 s after planting.
    /// </summary>
    public float timeBetweenGrowth = 0.5f;

    void Start()
    {
        wheatState = WheatState.ReadyToPlant;
    }

    public void PlantSeed()
    {
        // Plants while growing or ripe are ignored, so only one growth coroutine runs at a time.
        if (wheatState != WheatState.ReadyToPlant)
        {
            return;
        }

        wheatState = WheatState.Growing;
        StartCoroutine(GrowCoroutine());
    }

    public void CutWheat(int playerNumber)
    {
        // Cuts before the wheat is fully grown do nothing and score nothing.
        if (wheatState != WheatState.ReadyToCut)
        {
            return;
        }

        // Resetting the state before the PlantSeed call below lets that call pass its guard.
        wheatState = WheatState.ReadyToPlant;
        StartCoroutine(ChangeColorCoroutine(dirtColor));
        plantSpriteRenderer.sprite = null;
        cutParticles.Play();
        // The score message carries the player and one point.
        MessageKit<int, int>.post(MessageType.Score, playerNumber, 1);

        PlantSeed();
    }

    IEnumerator GrowCoroutine()
    {
        Grow(seedSprites.Random(), seedColor);
        yield return new WaitForSeconds(timeBetweenGrowth);
        Grow(sproutSprites.Random(), grassColor);
        yield return new WaitForSeconds(timeBetweenGrowth);
        Grow(plantSprites.Random(), plantColor);
        yield return new WaitForSeconds(timeBetweenGrowth);
        Grow(wheatSprites.Random(), wheatColor);

        // Set only after the final stage, so the plot cannot be cut mid-growth.
        wheatState = WheatState.ReadyToCut;
    }

    IEnumerator ChangeColorCoroutine(Color to)
    {
        var from = dirtSpriteRenderer.color;
        var timer = 0f;
        // The fade takes a third of the stage delay, about 0.17 s at 0.5.
        var endTime = timeBetweenGrowth / 3;

        while (timer < endTime)
        {
            dirtSpriteRenderer.color = Color.Lerp(from, to, timer / endTime);
            timer += Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }

        // Snaps to the exact colour, since the loop ends before its fraction reaches 1.
        dirtSpriteRenderer.color = to;
    }

    void Grow(Sprite sprite, Color color)
    {
        StartCoroutine(ChangeColorCoroutine(color));
        plantSpriteRenderer.sprite = sprite;
        // Random mirroring varies how each stage looks.
        plantSpriteRenderer.flipX = Random.value > 0.5f;
        wheatAnimator.SetTrigger("Grow");
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Any collider entering the trigger plants, not only players; PlantSeed's state check
        // ignores it unless the plot is empty.
        PlantSeed();
    }
}
