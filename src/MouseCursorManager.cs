using UnityEngine;

/// <summary>
/// Sets the mouse cursor for a target type: 0 none (the system cursor), 1 a cell that takes a
/// tile, 2 one that does not.
/// </summary>
public class MouseCursorManager : MonoBehaviour
{
    /// <summary>
    /// One texture per target type; entry 0 stays null for the system cursor.
    /// </summary>
    public Texture2D[] itsCursorTexture = new Texture2D[3];

    public void SetCursor(int theType)
    {
        Cursor.SetCursor(itsCursorTexture[theType], Vector2.zero, CursorMode.Auto);
    }
}
