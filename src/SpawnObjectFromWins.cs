/*
 * At start, spawns one object per win of this player, each picked by Random() from the list. The
 * first appears at once, with timeBetweenSpawns seconds between the rest; zero wins spawn nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

/// <summary>
/// Spawns random objects, one for each of a player's wins
/// </summary>
public class SpawnObjectFromWins : MonoBehaviour
{
    public IntReference playerNumber;

    public List<GameObject> objects;
    public float timeBetweenSpawns;

    void Start()
    {
        int wins = Players.GetPlayerWinCount(playerNumber.Value);
        StartCoroutine(SpawnCoroutine(wins));
    }

    IEnumerator SpawnCoroutine(int numberOfSpawns)
    {
        while (numberOfSpawns > 0)
        {
            Instantiate(objects.Random(), transform.position, Quaternion.identity);
            numberOfSpawns--;
            yield return new WaitForSeconds(timeBetweenSpawns);
        }
    }
}
