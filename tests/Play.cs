using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scene is held in the engine's statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A scene built and opened as the start does, on its own prefs file, with a repeatable tile
/// sequence and its sounds kept.
/// </summary>
public class Play
{
    public readonly Scene itsScene;
    public readonly string itsPrefs;
    public readonly StringWriter itsSound = new StringWriter();

    public Play(int theSeed = 1, string thePrefs = null, int[] theRecords = null, bool theOpen = true)
    {
        itsPrefs = thePrefs ?? Path.GetTempFileName();
        itsScene = Scene.Build(itsPrefs);
        if (theRecords != null)
        {
            byte[] data = new byte[10];
            for (int i = 0; i < 5; i++)
            {
                BitArreyUtil.SetInt(data, i * 16, 16, theRecords[i]);
            }
            Records().WriteBytes(data);
        }
        Engine.Output = itsSound;
        UnityEngine.Random.InitState(theSeed);
        Engine.Load();
        if (theOpen)
        {
            Engine.Run(2f);
        }
    }

    /// <summary>
    /// Starts a game and lays three sides of a square at the bottom left, with a tail at (2, 0);
    /// the next tile, a ┐, closes it at (1, 1).
    /// </summary>
    public static Play SquareWithTail()
    {
        Play play = new Play(851);
        play.Do("press StartButton");
        play.Lay("┌", 0, 1);
        play.Lay("┘", 2, 0);
        play.Lay("┴", 1, 0);
        play.Lay("└", 0, 0);
        return play;
    }

    public UserDataManager Records()
    {
        return GameObject.Find("ScoreManager").GetComponent<UserDataManager>();
    }

    public void Do(string theCommand)
    {
        Assert.Null(itsScene.Command(theCommand));
    }

    public string Button(string theName)
    {
        return itsScene.ButtonState(theName);
    }

    public string Cell(int theColumn, int theRow)
    {
        return itsScene.Board()[theRow].PadRight(16).Substring(theColumn * 2, 2);
    }

    public int Sounds(string theClip)
    {
        return itsSound.ToString().Split("[sound] play " + theClip + "\n").Length - 1;
    }

    public void Move(float theX, float theY, bool theHeld = false)
    {
        Input.SetMouse(Camera.main.WorldToScreenPoint(new Vector3(theX, theY, 0f)), 0, theHeld);
        Engine.Step();
    }

    /// <summary>
    /// Lays the queued tile, which must be theGlyph, on a cell and lets the game take it.
    /// </summary>
    public void Lay(string theGlyph, int theColumn, int theRow)
    {
        Assert.Equal(theGlyph, itsScene.Queued());
        Do("click " + theColumn + " " + theRow);
    }

    /// <summary>
    /// Plays the game to its end: each queued tile goes on the first empty cell or, with
    /// theFitting, on the empty cell whose neighbours' openings it meets best.
    /// </summary>
    public void PlayToEnd(bool theFitting)
    {
        int[] dc = { 0, 1, 0, -1 };
        int[] dr = { 1, 0, -1, 0 };
        for (int clicks = 0; clicks < 300 && Button("StartButton") == "off"; clicks++)
        {
            int tile = Scene.itsGlyphs.IndexOf(itsScene.Queued()[0]);
            int best = int.MinValue, column = 0, row = 0;
            for (int c = 0; c < 8; c++)
            {
                for (int r = 0; r < 8; r++)
                {
                    int fit = 0;
                    for (int d = 0; d < 4 && theFitting; d++)
                    {
                        bool open = (tile >> d & 1) == 1;
                        bool inside = 0 <= c + dc[d] && c + dc[d] < 8 && 0 <= r + dr[d] && r + dr[d] < 8;
                        int other = inside ? Scene.itsGlyphs.IndexOf(Cell(c + dc[d], r + dr[d])[0]) : -1;
                        bool back = 0 < other && (other >> (d + 2) % 4 & 1) == 1;
                        fit += (open && back) ? 3 : (open != back && (0 < other || !inside)) ? -2 : 0;
                    }
                    if (Cell(c, r)[0] == '.' && best < fit)
                    {
                        best = fit;
                        column = c;
                        row = r;
                    }
                }
            }
            Do("click " + column + " " + row);
        }
    }
}
