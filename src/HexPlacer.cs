/*
 * Fills a width-by-height grid of dirt hex prefabs at startup, each parented to this object and
 * laid out from its world position.
 */
using UnityEngine;

public class HexPlacer : MonoBehaviour
{
    public GameObject dirtHexPrefab;
    public int height = 8;
    public int width = 20;
    public float distance = 1;

    void Start()
    {
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                Instantiate(dirtHexPrefab, ModifiedPosition(x, y), Quaternion.identity, transform);
            }
        }
    }

    Vector2 ModifiedPosition(int x, int y)
    {
        // Columns are 1.7 x distance apart and rows are distance apart; x 2, y 3 with distance 1
        // lands at (3.4, 3) plus this object's position.
        return new Vector2(x * 1.7f * distance, y * distance) + (Vector2)transform.position;
    }
}
