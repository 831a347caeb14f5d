/*
 * Drives the game from typed lines and draws it as text by reading back the scene's objects.
 * Command turns a line into a click through the camera, a direct button press, a pointer hold on a
 * dial or a wait, and it then always runs two more seconds of frames. Print and its helpers find
 * state by position and by each sprite's index in a provider's table. From these they show the
 * message, title, buttons, digits, an 8 by 8 board of tile glyphs, the queued tile, the help page,
 * the cursor and the volume.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The typed commands and the text screen, read from the scene's objects as a player sees them.
/// </summary>
public partial class Scene
{
    /// <summary>
    /// Tile glyphs by their openings: 1 up, 2 right, 4 down, 8 left.
    /// </summary>
    public const string itsGlyphs = " ╵╶└╷│┌├╴┘─┴┐┤┬┼";
    /// <summary>
    /// Opening masks of the four tile shapes in sprite order: 5 up and down, 3 up and right, 11 all
    /// but down, 15 all four.
    /// </summary>
    static readonly int[] itsShapeOpenings = { 5, 3, 11, 15 };
    /// <summary>
    /// Names for message sprites 0 to 3, by their index in MessageSpriteProvider's table.
    /// </summary>
    static readonly string[] itsMessages = { "welcome", "goodbye", "no tiles left", "no cell left" };

    /// <summary>
    /// Carries out one typed command, then lets about two seconds pass; returns why a command was
    /// refused, or null.
    /// </summary>
    public string Command(string theLine)
    {
        // Runs of spaces count as one separator, so "click  3   4" is still three words.
        string[] word = theLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string refusal = null;
        if (word.Length == 3 && word[0] == "click")
        {
            // X and Y are world units, which are the board's columns and rows; the camera turns
            // them into a screen point.
            Vector3 mouse = Camera.main.WorldToScreenPoint(new Vector3(Number(word[1]), Number(word[2]), 0f));
            // The button is down for exactly one Step and then up, so the game sees a one-frame
            // click at that point.
            Input.SetMouse(mouse, 0, true);
            Engine.Step();
            Input.SetMouse(mouse, 0, false);
        }
        else if (word.Length == 2 && word[0] == "press")
        {
            // A missing object, or a button that is off, is refused, since a player could not
            // click it either.
            Button button = GameObject.Find(word[1])?.GetComponent<Button>();
            if (button == null || !button.interactable)
            {
                refusal = word[1] + " is not an active button that is on";
            }
            else
            {
                // Invoke calls the onClick listeners at once, without a frame passing.
                button.onClick.Invoke();
            }
        }
        else if (word.Length == 3 && word[0] == "hold")
        {
            GameObject target = GameObject.Find(word[1]);
            // pointerEnter keeps the named object, not the handler, because UiDialControll tells
            // its up and down arrows apart by it.
            PointerEventData data = new PointerEventData { pointerEnter = target };
            // The press goes to the first handler on the object or above it.
            Transform handler = target?.transform;
            while (handler && handler.GetComponent<IPointerDownHandler>() == null)
            {
                handler = handler.parent;
            }
            // A name that finds nothing leaves handler null from the start.
            if (handler == null)
            {
                refusal = word[1] + " can't be held";
            }
            else
            {
                handler.GetComponent<IPointerDownHandler>().OnPointerDown(data);
                // Example: "hold AudioVolumeButtonU 1" reaches the dial on AudioVolumeSetting,
                // which steps at once and then every 0.05 s. Sixty frames of 1/60 s give about 20
                // steps, so the value rises by about 20, capped at 100.
                Engine.Run(Number(word[2]));
                // The release goes to the same object, if it also takes pointer-up.
                handler.GetComponent<IPointerUpHandler>()?.OnPointerUp(data);
            }
        }
        else if (word.Length == 2 && word[0] == "wait")
        {
            Engine.Run(Number(word[1]));
        }
        else
        {
            refusal = "commands: click X Y, press NAME, hold NAME SECONDS, wait SECONDS";
        }
        // This runs for refused lines too: 120 frames at 1/60 s, so the printed screen shows the
        // state two seconds on.
        Engine.Run(2f);
        return refusal;
    }

    static float Number(string theText)
    {
        // Invariant culture, so "0.5" parses under any locale; text that is not a number throws
        // FormatException out of Command.
        return float.Parse(theText, CultureInfo.InvariantCulture);
    }

    public void Print(TextWriter theOutput)
    {
        theOutput.WriteLine("---- " + GameObject.Find("VersionText").GetComponent<Text>().text + " ----");
        theOutput.WriteLine("message: " + Message() + (Title() ? "   title shown" : ""));
        theOutput.WriteLine("buttons: Start " + ButtonState("StartButton") + ", Help " + ButtonState("HelpButton") + ", Quit " + ButtonState("QuitButton"));
        theOutput.WriteLine("score [" + Digits(itsScore) + "]  tiles left [" + Digits(itsTileRemain) + "]  queued [" + Queued() + "]");
        theOutput.WriteLine("records: " + string.Join(" ", Array.ConvertAll(itsRecords, r => "[" + Digits(r) + "]")));
        theOutput.WriteLine("    0 1 2 3 4 5 6 7");
        string[] board = Board();
        // Row 7 first, so up in the world is up on the screen.
        for (int r = 7; 0 <= r; r--)
        {
            theOutput.WriteLine("  " + r + " " + board[r]);
        }
        theOutput.WriteLine("(.: empty cell  #: blocked  *: lit)  cursor: " + CursorType());
        if (itsHelpPanel.gameObject.activeSelf)
        {
            theOutput.WriteLine("help: page " + HelpPage() + ", mark at " + HelpMark());
        }
        // Three decimals: 0.5 prints as 0.500.
        theOutput.WriteLine("volume: " + itsVolumeText.text + "  listener " + AudioListener.volume.ToString("0.000", CultureInfo.InvariantCulture));
    }

    public string Message()
    {
        Image image = itsMessage.itsImage;
        int index = Array.IndexOf(MessageSpriteProvider.GetSpriteTable(), image.sprite);
        // A message shows only when the image is on and its sprite is in the table; any other
        // sprite reads as none.
        return (image.enabled && 0 <= index) ? "message " + index + " (" + itsMessages[index] + ")" : "none";
    }

    public bool Title()
    {
        Sprite title = itsMaster.GetComponent<SpriteRenderer>().sprite;
        // The null test stops a missing sprite from matching a missing title sprite.
        return title != null && title == GameSpriteProvider.GetTitle();
    }

    public string ButtonState(string theName)
    {
        return GameObject.Find(theName).GetComponent<Button>().interactable ? "on" : "off";
    }

    /// <summary>
    /// Digits as shown: a blank for a hidden or blank digit, '-' for a cancel mark.
    /// </summary>
    public static string Digits(NumberDisplay theDisplay)
    {
        string text = "";
        foreach (Image image in theDisplay.itsDigitImage)
        {
            int index = Array.IndexOf(GameSpriteProvider.GetDigitTable(), image.sprite);
            // Example: 42 on five digits is sprites 10, 10, 10, 4, 2 and prints "   42". While
            // Blink hides the images, the whole row prints blank.
            text += (!image.enabled || index < 0 || index == 10) ? ' ' : (index == 11) ? '-' : (char)('0' + index);
        }
        return text;
    }

    /// <summary>
    /// Rows 0 to 7 of the board, two characters a cell: the tile drawn by its sprite and rotation
    /// and '*' when lit, or '.' for an empty cell and '#' for a blocked one.
    /// </summary>
    public string[] Board()
    {
        char[][] row = new char[8][];
        for (int r = 0; r < 8; r++)
        {
            // Two characters a cell, so column c starts at 2c.
            row[r] = new char[16];
        }
        Transform cells = itsBoard.Find("CellArea");
        for (int i = 0; i < cells.childCount; i++)
        {
            Vector3 place = cells.GetChild(i).position;
            SpriteRenderer cell = cells.GetChild(i).GetComponent<SpriteRenderer>();
            // A cell tinted below full green counts as blocked. The (int) cast truncates, so cells
            // are read at whole coordinates.
            row[(int)place.y][(int)place.x * 2] = (cell.color.g < 1f) ? '#' : '.';
            row[(int)place.y][(int)place.x * 2 + 1] = ' ';
        }
        // Tiles are written after the cells, so a tile replaces its cell's mark.
        for (int i = 0; i < itsTilePool.childCount; i++)
        {
            Vector3 place = itsTilePool.GetChild(i).position;
            int c = Mathf.RoundToInt(place.x);
            int r = Mathf.RoundToInt(place.y);
            // Only tiles within 0.01 of a grid point on the board are drawn; tiles in motion or at
            // the pool are left out.
            if (0 <= c && c < 8 && 0 <= r && r < 8 && Math.Abs(place.x - c) < 0.01f && Math.Abs(place.y - r) < 0.01f)
            {
                string tile = Tile(itsTilePool.GetChild(i));
                row[r][c * 2] = tile[0];
                row[r][c * 2 + 1] = tile[1];
            }
        }
        // TrimEnd drops the trailing space of an unlit tile or an empty cell at the row's end.
        return Array.ConvertAll(row, r => new string(r).TrimEnd());
    }

    /// <summary>
    /// The tile waiting in the queue, or a blank.
    /// </summary>
    public string Queued()
    {
        for (int i = 0; i < itsTilePool.childCount; i++)
        {
            Vector3 place = itsTilePool.GetChild(i).position - itsTileQueue.position;
            if (Math.Abs(place.x) < 0.01f && Math.Abs(place.y) < 0.01f)
            {
                // Trim drops an unlit tile's space; a lit tile keeps its '*'.
                return Tile(itsTilePool.GetChild(i)).Trim();
            }
        }
        return " ";
    }

    static string Tile(Transform theTile)
    {
        // sprite % 4 picks the shape; sprites below 4 are unlit and the rest lit.
        int sprite = Array.IndexOf(GameSpriteProvider.GetTileTable(), theTile.GetComponent<SpriteRenderer>().sprite);
        // Unity turns counterclockwise for a positive z; the openings are counted clockwise from up.
        int turns = (360 - Mathf.RoundToInt(theTile.eulerAngles.z)) % 360 / 90;
        int openings = itsShapeOpenings[sprite % 4];
        // Rotates the 4-bit mask clockwise by the turn count. Example: a corner (3, up and right)
        // at z = 270 gives (360 - 270) % 360 / 90 = 1 turn, and ((3 << 1) | (3 >> 3)) & 15 = 6,
        // right and down, drawn ┌. At z = 0, (360 - 0) % 360 gives 0 turns, and 3 >> 4 is 0.
        openings = ((openings << turns) | (openings >> (4 - turns))) & 15;
        return itsGlyphs[openings] + (sprite < 4 ? " " : "*");
    }

    public int HelpPage()
    {
        Rect page = itsHelpPanel.Find("HelpBody").GetComponent<Image>().sprite.rect;
        // The rect splits the help texture in four. x under 100 is the left column, pages 1 or 3.
        // A sprite rect counts y from the texture's bottom, so y under 300 is the lower row, pages
        // 3 or 4.
        return (page.x < 100f ? 1 : 2) + (page.y < 300f ? 2 : 0);
    }

    public int HelpMark()
    {
        // The mark moves 70 units down per page: y 180 gives 1, 110 gives 2, 40 gives 3 and -30
        // gives 4.
        return Mathf.RoundToInt((180f - itsHelpPanel.Find("PageMark").localPosition.y) / 70f) + 1;
    }

    public int CursorType()
    {
        // IndexOf gives 0 for a null cursor, since entry 0 is null, and -1 for a texture not in
        // the list, which Max turns into 0.
        return Math.Max(0, Array.IndexOf(itsCursor.itsCursorTexture, Cursor.current));
    }
}
