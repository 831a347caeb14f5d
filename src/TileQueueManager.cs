/*
 * Holds at most one waiting tile. JumpTile sends a tile to this cell and keeps it; PickTile hands
 * it over and empties the slot, returning null when the slot is empty.
 */
using UnityEngine;

public class TileQueueManager : MonoBehaviour
{
    private SpriteRenderer itsRenderer;
    private Vector3 itsTilePosition;
    private GameTileController itsTile;

    private void Awake()
    {
        // The target position sits 0.1 units toward negative z from this cell.
        itsTilePosition = transform.position + new Vector3(0f, 0f, -0.1f);
    }

    private void Start()
    {
        GetComponent<SpriteRenderer>().sprite = GameSpriteProvider.GetCell();
    }

    public void JumpTile(GameTileController theTile)
    {
        itsTile = theTile;
        itsTile.JumpTo(itsTilePosition);
    }

    public GameTileController PickTile()
    {
        GameTileController tile = itsTile;
        itsTile = null;
        return tile;
    }
}
