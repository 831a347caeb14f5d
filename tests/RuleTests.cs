/*
 * Each test builds a fresh Play, drives the scene through its command strings and the engine
 * clock, then checks sound counts, five-place digit displays, board rows and the saved records,
 * which are five 16-bit values packed into ten bytes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: loops, the end of a game, records, quitting, the number display,
/// the mouse and the dial.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Lays a 3x2 block whose last tile, a T, meets one cluster on three sides.
    /// </summary>
    static Play PlayTwoSquares(int[] theRecords)
    {
        // Seed 144437 fixes the tile sequence, so each Lay below finds the glyph it asserts at the
        // front of the queue.
        Play play = new Play(144437, theRecords: theRecords);
        play.Do("press StartButton");
        play.Lay("└", 0, 0);
        play.Lay("┌", 0, 1);
        play.Lay("┘", 2, 0);
        play.Lay("┴", 1, 0);
        play.Lay("┐", 2, 1);
        // Five tiles in, no loop has sounded yet: the ┴ bridged two clusters without closing
        // anything.
        Assert.Equal(0, play.Sounds("loop"));
        play.Lay("┬", 1, 1);
        return play;
    }

    [Fact]
    public void LoopsNeedTwoSidesOnOneClusterAndThreeSidesCountTwo()
    {
        // The ┴ met two clusters and joined them without a loop; the ┬ closes both squares.
        Play play = PlayTwoSquares(null);

        Assert.Equal(1, play.Sounds("loop"));
        Assert.Equal("    8", Scene.Digits(play.itsScene.itsScore));
        Assert.Equal(" 94", Scene.Digits(play.itsScene.itsTileRemain));
        Assert.Equal(". . . . . . . .", play.itsScene.Board()[0]);
        Assert.Equal(". # # # # # # .", play.itsScene.Board()[1]);
    }

    [Fact]
    public void TheBoardIsDeadOnlyWhenNoCellIsEmpty()
    {
        Play play = new Play(1);
        play.Do("press StartButton");
        // With fitting off every fit is 0, so each tile goes to the first empty cell scanned
        // column by column, until the start button stops reading "off" or 300 clicks pass.
        play.PlayToEnd(false);

        Assert.Equal("message 3 (no cell left)", play.itsScene.Message());
        Assert.DoesNotContain(".", string.Join("", play.itsScene.Board()));
        Assert.DoesNotContain("#", string.Join("", play.itsScene.Board()));
    }

    [Fact]
    public void ATieLeavesTheRecordsAsTheyWereAndANewScoreShiftsTheLowerOnes()
    {
        // Score 8 ties the second record, so all five stay as given.
        Play play = PlayTwoSquares(new[] { 10, 8, 6, 4, 2 });
        play.itsScene.itsMaster.CommandQuit();
        // One step after the quit, the second record row is still blank; two more seconds let the
        // table show again.
        Engine.Step();
        Assert.Equal("     ", Scene.Digits(play.itsScene.itsRecords[1]));
        Engine.Run(2f);
        byte[] saved = play.Records().ReadBytes();
        for (int i = 0; i < 5; i++)
        {
            // Record i sits in bits i*16 to i*16+15 of the saved bytes.
            Assert.Equal(10 - i * 2, BitArreyUtil.GetInt(saved, i * 16, 16));
            Assert.Equal((10 - i * 2).ToString().PadLeft(5), Scene.Digits(play.itsScene.itsRecords[i]));
        }

        // Here 8 goes in third place, 7 and 6 shift down one and 2 drops out.
        play = PlayTwoSquares(new[] { 10, 9, 7, 6, 2 });
        // The quit press saves the records at once, with no engine step before they are read back.
        play.itsScene.Command("press QuitButton");
        Assert.Equal(new[] { 10, 9, 8, 7, 6 }, new[] { 0, 1, 2, 3, 4 }.Select(i => BitArreyUtil.GetInt(play.Records().ReadBytes(), i * 16, 16)));
    }

    [Fact]
    public void QuitIsRefusedDuringTheOpeningButTakenFromTheTitle()
    {
        // Without the opening run, the quit command comes 0.3 seconds in and is ignored, and the
        // quit button still reads "on" afterwards.
        Play play = new Play(theOpen: false);
        Engine.Run(0.3f);
        play.itsScene.itsMaster.CommandQuit();
        Engine.Run(2f);
        Assert.False(Engine.HasQuit);
        Assert.Equal("on", play.Button("QuitButton"));

        play.itsScene.Command("press QuitButton");
        Assert.True(Engine.HasQuit);
        Assert.Equal("message 1 (goodbye)", play.itsScene.Message());
        Assert.Equal("off", play.Button("StartButton"));
    }

    [Fact]
    public void NumbersStandRightAlignedAndTooWideOnesShowNines()
    {
        Play play = new Play();
        NumberDisplay display = play.itsScene.itsScore;
        display.SetValue(42);
        Assert.Equal("   42", Scene.Digits(display));
        display.SetValue(0);
        Assert.Equal("    0", Scene.Digits(display));
        // 123456 needs six places, so the display shows 99999 instead.
        display.SetValue(123456);
        Assert.Equal("99999", Scene.Digits(display));
        display.CancelValue(2);
        Assert.Equal("   --", Scene.Digits(display));
    }

    [Fact]
    public void ASecondPressOnTheSameCellIsADoubleClickOnlyIfTheMouseStayed()
    {
        Play play = new Play();
        System.Collections.Generic.List<int> buttons = new System.Collections.Generic.List<int>();
        foreach (string name in new[] { "GameCell00", "GameCell01" })
        {
            // Both cells report their click codes into one list.
            GameObject.Find(name).GetComponent<MouseClickReceiver>().SetDelegate(buttons.Add, null, null, null);
        }
        // A press, a release and a second press at the same point give 0 then 10; moving to (1, 0)
        // and back makes the third press a plain 0.
        play.Move(0f, 0f, true);
        play.Move(0f, 0f);
        play.Move(0f, 0f, true);
        play.Move(0f, 0f);
        play.Move(1f, 0f);
        play.Move(0f, 0f, true);
        Assert.Equal(new[] { 0, 10, 0 }, buttons);
    }

    [Fact]
    public void TheDialStopsAtZeroAndCallsBackNoMore()
    {
        Play play = new Play();
        play.Do("hold AudioVolumeButtonD 3");
        Assert.Equal("0", play.itsScene.itsVolumeText.text);
        Assert.Equal(0f, AudioListener.volume);
        play.itsScene.itsVolumeText.text = "unchanged";
        // The text stays as set by hand, because at zero the dial no longer calls back.
        play.Do("hold AudioVolumeButtonD 1");
        Assert.Equal("unchanged", play.itsScene.itsVolumeText.text);
    }
}
