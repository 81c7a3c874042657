/*
 * Captures lines of rival tiles when a tile is picked. The tile takes the picker's color. Then, in
 * each of the four directions, CheckDirection walks through rival-owned tiles, and if the run ends
 * on one of the picker's tiles, SetDirection recolors every rival tile between them. A run that
 * ends on an unowned tile or at the board edge is left alone.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridTile : MonoBehaviour
{
    private enum Direction { Up, Down, Left, Right };
    /// <summary>
    /// NoOwner marks a tile no player has picked; every tile starts with it.
    /// </summary>
    private const int NoOwner = -1;

    public GridTile up;
    public GridTile down;
    public GridTile left;
    public GridTile right;

    public List<ColorReference> playerColors;
    public List<ColorReference> highlightColors;

    private int _owner;

    SpriteRenderer _spriteRenderer;

    void Start()
    {
        _owner = NoOwner;
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void PickTile(int playerNumber)
    {
        SetTile(playerNumber);

        // Example: player 0 picks a tile whose up neighbor and the tile above that belong to
        // player 1, and the next belongs to player 0; both player 1 tiles become player 0's.
        if (up && up.CheckDirection(playerNumber, Direction.Up))
        {
            up.SetDirection(playerNumber, Direction.Up);
        }
        if (down && down.CheckDirection(playerNumber, Direction.Down))
        {
            down.SetDirection(playerNumber, Direction.Down);
        }
        if (left && left.CheckDirection(playerNumber, Direction.Left))
        {
            left.SetDirection(playerNumber, Direction.Left);
        }
        if (right && right.CheckDirection(playerNumber, Direction.Right))
        {
            right.SetDirection(playerNumber, Direction.Right);
        }
    }

    private void SetTile(int playerNumber)
    {
        _owner = playerNumber;
        // The owner number indexes playerColors, so it must be a valid index into that list.
        _spriteRenderer.color = playerColors[_owner].Value;
    }

    /// <summary>
    /// Follows one direction through rival tiles. It returns true when it reaches this player's
    /// tile and false when it reaches an unowned one or the board's edge.
    /// </summary>
    private bool CheckDirection(int playerNumber, Direction direction)
    {
        // An own tile directly beside the picked one also returns true, but SetDirection then
        // changes nothing.
        if (_owner == playerNumber)
            return true;
        if (_owner == NoOwner)
            return false;

        switch (direction)
        {
            case Direction.Right:
                return right && right.CheckDirection(playerNumber, direction);
            case Direction.Up:
                return up && up.CheckDirection(playerNumber, direction);
            case Direction.Down:
                return down && down.CheckDirection(playerNumber, direction);
            case Direction.Left:
                return left && left.CheckDirection(playerNumber, direction);
            default:
                return false;
        }
    }

    private void SetDirection(int playerNumber, Direction direction)
    {
        if (_owner == playerNumber)
            return;
        if (_owner == NoOwner)
            return;

        SetTile(playerNumber);

        // The next tile is not null-checked here. CheckDirection already found one of the player's
        // tiles along this path, so the walk stops there before the edge.
        switch (direction)
        {
            case Direction.Right:
                right.SetDirection(playerNumber, direction);
                break;
            case Direction.Up:
                up.SetDirection(playerNumber, direction);
                break;
            case Direction.Down:
                down.SetDirection(playerNumber, direction);
                break;
            case Direction.Left:
                left.SetDirection(playerNumber, direction);
                break;
            default:
                return;
        }
    }
}
