/*
 * Keeps a 5×5 board of owner numbers, filled at start with -1 for no owner; SetTile writes a
 * player number into one cell.
 */
using UnityEngine;

public class GridLogic : MonoBehaviour
{
    private const int GridSize = 5;
    public int[,] grid;

    void Start()
    {
        grid = new int[GridSize, GridSize];

        for(int i = 0; i < GridSize; i++)
        {
            for(int j = 0; j < GridSize; j++)
            {
                grid[i, j] = -1;
            }
        }
    }

    public void SetTile(int row, int col, int playerNumber)
    {
        grid[row, col] = playerNumber;
    }
}
