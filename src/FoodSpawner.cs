/*
 * At start, fills every spawn marker tagged SmallSpawn through SupersizeSpawn with an instance
 * from the matching size list, picked by Random(), at the marker's position.
 */
using System.Collections.Generic;
using UnityEngine;

public class FoodSpawner : MonoBehaviour
{
    public List<GameObject> _smallFood;
    public List<GameObject> _mediumFood;
    public List<GameObject> _largeFood;
    public List<GameObject> _mealFood;
    public List<GameObject> _supersizeFood;


    void Start()
    {
        SpawnFoods("SmallSpawn", _smallFood);
        SpawnFoods("MediumSpawn", _mediumFood);
        SpawnFoods("LargeSpawn", _largeFood);
        SpawnFoods("MealSpawn", _mealFood);
        SpawnFoods("SupersizeSpawn", _supersizeFood);
    }

    void SpawnFoods(string foodSpawnTag, List<GameObject> foodType)
    {
        // Markers are found by tag across the scene; a tag with no markers spawns nothing.
        GameObject[] emptyFoodObjects = GameObject.FindGameObjectsWithTag(foodSpawnTag);

        foreach(GameObject g in emptyFoodObjects)
        {
            Instantiate(foodType.Random(), g.transform.position, Quaternion.identity);
        }
    }
}
