/*
 * Plays the game from start to finish through a Play object, then checks what the scene shows:
 * button states, board rows, padded digits, messages, sound counts, and stored records and prefs.
 * Each test drives the game with commands such as "press StartButton", "click 1 0" and "hold
 * AudioVolumeButtonU 1", and with mouse moves. Time is advanced with Engine.Run for a span or
 * Engine.Step for one frame. Timing matters: the opening's buttons are still off after 0.4 seconds
 * and on after a further 0.8, and a loop or a new record shows its final state only after more run
 * time. Passing one Play's itsPrefs to a new Play starts a second game on the same saved data,
 * which is how records and volume are checked across a restart.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job of the game, played from the scene the start builds.
/// </summary>
public class JobTests
{
    [Fact]
    public void OpeningShowsTitleSpritesVersionAndRecordsThenTurnsTheButtonsOn()
    {
        // Five records are seeded and only the first, 7, is non-zero; the zero records show as
        // dashes below.
        Play play = new Play(theRecords: new[] { 7, 0, 0, 0, 0 }, theOpen: false);
        Scene scene = play.itsScene;
        // The mouse stays at (0, 7) for the whole opening. Its cursor type is 0 while the buttons
        // are off and 2 once they are on, with no further move.
        play.Move(0f, 7f);
        Engine.Run(0.4f);
        Assert.Equal("off", play.Button("StartButton"));
        Assert.Equal(0, scene.CursorType());
        Engine.Run(0.8f);

        Assert.Equal("message 0 (welcome)", scene.Message());
        Assert.True(scene.Title());
        // A cell reads as two characters, a symbol and a marker, the same as its slice of a Board
        // row.
        Assert.Equal("│ ", play.Cell(0, 5));
        Assert.Equal("on", play.Button("QuitButton"));
        Assert.Equal(2, scene.CursorType());
        Assert.Equal("Version 1.0", GameObject.Find("VersionText").GetComponent<Text>().text);
        Assert.Equal(GameSpriteProvider.GetButtonTable()[11], GameObject.Find("StartButton").GetComponent<Button>().spriteState.disabledSprite);
        Assert.Equal(GameSpriteProvider.GetToggleTable()[1], GameObject.Find("Checkmark").GetComponent<Image>().sprite);
        Assert.Equal(8.125f, GameObject.Find("CellFrame").GetComponent<SpriteRenderer>().size.x);
        // Digits right-aligns into the field's width. A record of 7 gives four spaces and 7, while
        // a zero record and the score before any game both give a space and four dashes.
        Assert.Equal("    7", Scene.Digits(scene.itsRecords[0]));
        Assert.Equal(" ----", Scene.Digits(scene.itsRecords[1]));
        Assert.Equal(" ----", Scene.Digits(scene.itsScore));
    }

    [Fact]
    public void StartCleansTheBoardAndOpensTheBorderRing()
    {
        Play play = new Play();
        play.Do("press StartButton");
        Scene scene = play.itsScene;

        Assert.Equal("off", play.Button("StartButton"));
        Assert.Equal("    0", Scene.Digits(scene.itsScore));
        Assert.Equal("100", Scene.Digits(scene.itsTileRemain));
        // The board is 8 by 8. Its outer ring reads '.' and the inner six by six reads '#', and a
        // tile is already queued.
        Assert.Equal(new[] { ". . . . . . . .", ". # # # # # # .", ". # # # # # # .", ". # # # # # # .",
                             ". # # # # # # .", ". # # # # # # .", ". # # # # # # .", ". . . . . . . ." }, scene.Board());
        Assert.NotEqual(" ", scene.Queued());
    }

    [Fact]
    public void LayingATileTakesTheQueuedOneAndOpensTheCellsBesideIt()
    {
        Play play = new Play();
        play.Do("press StartButton");
        Scene scene = play.itsScene;
        string tile = scene.Queued();
        // Laying at (1, 0) uses the queued tile, so the count goes from 100 to 99. It opens (1, 1)
        // from '#' to '.', while (2, 1) stays '#'.
        play.Do("click 1 0");

        Assert.Equal(tile, play.Cell(1, 0).Trim());
        Assert.Equal(1, play.Sounds("tile"));
        Assert.Equal(" 99", Scene.Digits(scene.itsTileRemain));
        Assert.NotEqual(" ", scene.Queued());
        Assert.Equal(". ", play.Cell(1, 1));
        Assert.Equal("# ", play.Cell(2, 1));
        Assert.Equal(2, scene.CursorType());
        // A click on a closed '#' cell and a click on the tile just laid both use no tile, so the
        // count stays at 99.
        play.Do("click 2 2");
        play.Do("click 1 0");
        Assert.Equal(" 99", Scene.Digits(scene.itsTileRemain));
        play.Move(1f, 1f);
        Assert.Equal(1, scene.CursorType());
        play.Move(9f, 7f);
        Assert.Equal(0, scene.CursorType());
    }

    [Fact]
    public void ClosingALoopLightsScoresAndClearsItButKeepsItsTail()
    {
        Play play = Play.SquareWithTail();
        Assert.Equal(0, play.Sounds("loop"));
        Assert.Equal("┐", play.itsScene.Queued());
        play.Move(1f, 1f, true);
        play.Move(1f, 1f);
        // Steps one frame at a time, up to 120 frames, so the board is read just as the loop sound
        // starts and before the loop clears.
        for (int frame = 0; frame < 120 && play.Sounds("loop") == 0; frame++)
        {
            Engine.Step();
        }

        // Lit tiles carry '*': the four tiles at columns 0 and 1 of rows 0 and 1 are lit, but the
        // tail ┘ at column 2 is not.
        Assert.Equal("└*┴*┘ ", play.itsScene.Board()[0].Substring(0, 6));
        Assert.Equal("┌*┐*", play.itsScene.Board()[1].Substring(0, 4));
        Engine.Run(2f);
        // After two seconds the loop's cells read '.' again, except (1, 1), which reads '#'. The
        // tail ┘ stays in place.
        Assert.Equal(". . ┘", play.itsScene.Board()[0].Substring(0, 5));
        Assert.Equal(". # .", play.itsScene.Board()[1].Substring(0, 5));
        Assert.Equal("    1", Scene.Digits(play.itsScene.itsScore));
        // A loop of four gives 4 - 20 + 5 extra tiles, which counts as none.
        Assert.Equal(" 95", Scene.Digits(play.itsScene.itsTileRemain));
    }

    [Fact]
    public void AGameEndsWhenTheTilesRunOutAndItsScoreEntersTheRecords()
    {
        // With records of 5000 and 3 above zeros, the new score ranks second and pushes 3 down to
        // the third place.
        Play play = new Play(2, theRecords: new[] { 5000, 3, 0, 0, 0 });
        play.Do("press StartButton");
        play.PlayToEnd(true);
        Scene scene = play.itsScene;
        string score = Scene.Digits(scene.itsScore);

        Assert.Equal("message 2 (no tiles left)", scene.Message());
        Assert.Equal("  0", Scene.Digits(scene.itsTileRemain));
        // The game ends because the tiles run out, not because the board is full: open cells are
        // still left.
        Assert.Contains(". ", string.Join("", scene.Board()));
        Assert.Equal(1, play.Sounds("end"));
        // Its rank blinks, then the score stays.
        Assert.Equal("     ", Scene.Digits(scene.itsRecords[1]));
        Engine.Run(2f);
        Assert.Equal(score, Scene.Digits(scene.itsRecords[1]));
        Assert.Equal("    3", Scene.Digits(scene.itsRecords[2]));
        // GetInt at 0 with 16 on the stored record bytes still reads 5000, because the new score
        // did not pass the top record.
        Assert.Equal(5000, BitArreyUtil.GetInt(play.Records().ReadBytes(), 0, 16));
        Assert.Equal("on", play.Button("StartButton"));
    }

    [Fact]
    public void RecordsSurviveARestart()
    {
        Play play = new Play(3);
        play.Do("press StartButton");
        play.PlayToEnd(true);
        string score = Scene.Digits(play.itsScene.itsScore);

        Play again = new Play(thePrefs: play.itsPrefs);
        // The second Play reads its records back from the saved prefs, so the finished score now
        // leads.
        Assert.Equal(score, Scene.Digits(again.itsScene.itsRecords[0]));
    }

    [Fact]
    public void HelpOpensAtPageOneTurnsPagesAndCloses()
    {
        Play play = new Play();
        // Command is called directly so its result can be checked: pressing a page button before
        // help is open returns something non-null.
        Assert.NotNull(play.itsScene.Command("press PageButton2"));
        play.Do("press HelpButton");
        // Help opens on page 1 with its mark on 1, and pressing PageButton3 moves both to 3.
        Assert.Equal((1, 1), (play.itsScene.HelpPage(), play.itsScene.HelpMark()));
        play.Do("press PageButton3");
        Assert.Equal((3, 3), (play.itsScene.HelpPage(), play.itsScene.HelpMark()));
        play.Do("press CloseButton");
        Assert.False(play.itsScene.itsHelpPanel.gameObject.activeSelf);
    }

    [Fact]
    public void QuitMidGameRecordsTheScoreAndEndsTheProgram()
    {
        Play play = Play.SquareWithTail();
        play.Lay("┐", 1, 1);
        // The closed loop has scored 1 when the player quits. Quitting stores that 1 as the top
        // record and turns all three buttons off, and unlike a game that runs out of tiles it
        // plays no end sound.
        play.itsScene.Command("press QuitButton");

        Assert.True(Engine.HasQuit);
        Assert.Equal("message 1 (goodbye)", play.itsScene.Message());
        Assert.Equal(("off", "off", "off"), (play.Button("StartButton"), play.Button("HelpButton"), play.Button("QuitButton")));
        Assert.Equal(1, BitArreyUtil.GetInt(play.Records().ReadBytes(), 0, 16));
        Assert.Equal(0, play.Sounds("end"));
    }

    [Fact]
    public void HoldingTheDialTurnsTheVolumeAndSavesItForTheNextStart()
    {
        Play play = new Play();
        play.Do("hold AudioVolumeButtonU 1");
        Scene scene = play.itsScene;

        Assert.Equal("70", scene.itsVolumeText.text);
        // The shown 70 maps to a volume of (101^0.7 - 1) / 100, about 0.243, which is checked to
        // four decimal places.
        Assert.Equal((Mathf.Pow(101f, 0.7f) - 1f) / 100f, AudioListener.volume, 4);
        Assert.Equal(1, play.Sounds("dial"));
        // The dial sound plays once and is stopped when the hold ends.
        Assert.Contains("[sound] stop dial", play.itsSound.ToString());

        Play again = new Play(thePrefs: play.itsPrefs);
        // A new Play on the same prefs shows 70 again, so the volume was saved.
        Assert.Equal("70", again.itsScene.itsVolumeText.text);
    }
}
