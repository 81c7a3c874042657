/*
 * Builds a random ingredient list at startup and hands it to a TextRenderer to show.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomRecipe : MonoBehaviour
{
    public List<string> measurements;
    public List<string> ingredients;
    public TextRenderer ingredientRenderer;

    void Start()
    {
        var description = string.Empty;

        // Random.Range(3, 8) sits in the loop condition, so it is drawn again before each pass
        // rather than once.
        for (int i = 0; i < Random.Range(3, 8); i++)
        {
            // The quantity is between 2 and 8, because the int Range excludes its upper bound.
            description += Random.Range(2, 9).ToString();
            description += ' ';
            description += measurements.Random();
            description += " - ";
            description += ingredients.Random();
            description += '\n';
        }

        ingredientRenderer.Display(description);
    }
}
