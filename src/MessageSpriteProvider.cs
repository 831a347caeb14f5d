/*
 * Cuts the base texture into four 256 by 64 pixel strips stacked from the bottom, with index 0 the
 * lowest, and shares them through a static table filled in Awake.
 */
using UnityEngine;

public class MessageSpriteProvider : MonoBehaviour
{
    public Texture2D itsBaseTexture;

    static private Sprite[] itsMessageSprites = new Sprite[4];

    private void Awake()
    {
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        float pixelsPerUnit = 100f;
        SpriteMeshType spriteMeshType = SpriteMeshType.FullRect;
        for (int i = 0; i < 4; i++)
        {
            itsMessageSprites[i] = Sprite.Create(itsBaseTexture, new Rect(0f, i * 64f, 256f, 64f),
                                                 pivot, pixelsPerUnit, 0, spriteMeshType);
        }
    }

    static public Sprite[] GetSpriteTable()
    {
        return itsMessageSprites;
    }
}
