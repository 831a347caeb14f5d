/*
 * Pools up to 110 game tiles. GameTile000 in the scene is both the template and tile 0, and more
 * tiles are cloned only when every existing tile is busy. Each tile carries its pool id and
 * reports back through the callback passed to SetupStatics, which clears its busy flag so it can
 * be reused.
 */
using UnityEngine;

public class TilePoolManager : MonoBehaviour
{
    private readonly Vector3 itsUnitOffset = new Vector3(0.125f, 0f, 0f);

    private Transform itsTransform;
    private GameObject itsBaseTile;
    private Vector3 itsBasePosition;
    private GameTileController[] itsTile = new GameTileController[110];
    private int itsTileCount;
    private bool[] itsBusyFlag = new bool[110];

    private void Awake()
    {
        itsTransform = transform;
    }

    private void Start()
    {
        itsBaseTile = itsTransform.Find("GameTile000").gameObject;
        itsBasePosition = itsBaseTile.transform.position;

        itsTile[0] = itsBaseTile.GetComponent<GameTileController>();
        itsTile[0].SetupStatics(TileReturnd);
        itsTile[0].SetId(0);
        itsTile[0].SetType(10);
        itsTileCount = 1;

        for (int i = 0; i < 110; i++)
        {
            itsBusyFlag[i] = false;
        }
    }

    public GameTileController GetTile(int theType)
    {
        GameTileController tileController = null;
        // The lowest free id is reused first.
        for (int i = 0; i < itsTileCount; i++)
        {
            if (!itsBusyFlag[i])
            {
                tileController = itsTile[i];
                itsBusyFlag[i] = true;
                break;
            }
        }
        // When all 110 tiles are busy, the result is null and no type is set.
        if ((tileController == null) && (itsTileCount < 110))
        {
            GameObject newTile = GameObject.Instantiate(itsBaseTile, itsBasePosition,
                                                        Quaternion.identity, itsTransform);
            newTile.name = "GameTile" + itsTileCount.ToString("D3");
            // Clones line up 0.125 units apart along x from the template, so tile 8 sits one unit
            // to the right.
            newTile.transform.Translate(itsUnitOffset * itsTileCount);

            itsTile[itsTileCount] = newTile.GetComponent<GameTileController>();
            itsTile[itsTileCount].SetId(itsTileCount);

            tileController = itsTile[itsTileCount];
            itsBusyFlag[itsTileCount] = true;
            itsTileCount++;
        }
        tileController?.SetType(theType);
        return tileController;
    }

    private void TileReturnd(int theTileId)
    {
        itsBusyFlag[theTileId] = false;
    }
}
