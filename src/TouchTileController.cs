/*
 * Lets a player pick the grid tile their cursor touches by pressing any bumper or trigger while
 * controllers are on.
 */
using UnityEngine;
using Rewired;

public class TouchTileController : MonoBehaviour
{
    public IntReference playerNumber;

    private Player rewiredPlayer;
    private GridTile touchingTile;

    void Start()
    {
        rewiredPlayer = Controllers.GetPlayerController(playerNumber.Value);
    }

    void Update()
    {
        if (!Controllers.AreOn)
            return;

        if(rewiredPlayer.GetButtonDown("LeftBumper") || rewiredPlayer.GetButtonDown("LeftTrigger") || rewiredPlayer.GetButtonDown("RightBumper") || rewiredPlayer.GetButtonDown("RightTrigger"))
        {
            // A press with no tile touched does nothing.
            if(touchingTile)
            {
                touchingTile.PickTile(playerNumber.Value);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        GridTile tile = collision.GetComponent<GridTile>();

        if (tile)
        {
            // The newest tile entered becomes the target, so moving from one tile to the next
            // keeps the new tile when the old tile's exit arrives.
            touchingTile = tile;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Only leaving the target tile clears it.
        if (collision.GetComponent<GridTile>() == touchingTile)
            touchingTile = null;
    }
}
