/*
 * Gives the CellFrame and QueueFrame children the shared frame sprite at 8.125 and 1.125 world
 * units square, then removes this component so the setup runs once.
 */
using UnityEngine;

public class FieldSpriteSetup : MonoBehaviour
{
    private void Start()
    {
        Transform trans = transform;
        Sprite frameSprite = GameSpriteProvider.GetFrame();

        SpriteRenderer renderer = trans.Find("CellFrame").GetComponent<SpriteRenderer>();
        renderer.sprite = frameSprite;
        renderer.size = new Vector2(8.125f, 8.125f);

        renderer = trans.Find("QueueFrame").GetComponent<SpriteRenderer>();
        renderer.sprite = frameSprite;
        renderer.size = new Vector2(1.125f, 1.125f);

        Destroy(this);
    }
}
