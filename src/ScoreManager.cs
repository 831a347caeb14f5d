/*
 * Tracks the score of the running game and a top-five table kept in descending order, stored
 * through UserDataManager as ten bytes holding five 16-bit values. GameEnd inserts a new score by
 * shifting lower entries down, blinks the entry that matches the result, and writes the table only
 * when it changed. GameQuit ends a running game the same way.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public NumberDisplay itsScoreDisplay;
    public NumberDisplay[] itsRecordDisplay = new NumberDisplay[5 + 2];

    private UserDataManager itsUserDataManager;
    private int[] itsRecord = new int[5];
    private int itsScore;
    /// <summary>
    /// A value of 5 means the score did not rank.
    /// </summary>
    private int itsResultRank = 5;
    private bool itsGameFlag;

    private void Awake()
    {
        itsUserDataManager = GetComponent<UserDataManager>();
    }

    private void Start()
    {
        byte[] data = itsUserDataManager.ReadBytes();
        // Data of any other length is ignored, and the table stays all zero.
        if ((data != null) && (data.Length == 5 * 2))
        {
            for (int i = 0; i < 5; i++)
            {
                itsRecord[i] = BitArreyUtil.GetInt(data, i * 16, 16);
            }
        }
        itsScoreDisplay.CancelValue(4);
        for (int i = 0; i < 5; i++)
        {
            if (0 < itsRecord[i])
            {
                itsRecordDisplay[i].SetValue(itsRecord[i]);
            }
            else
            {
                itsRecordDisplay[i].CancelValue(4);
            }
        }
    }

    public void GameStart()
    {
        itsScore = 0;
        itsScoreDisplay.SetValue(itsScore);
        itsGameFlag = true;
    }

    public void GameEnd()
    {
        bool update = false;
        itsResultRank = 5;

        // A tie is found before anything is shifted; the last tied slot is its rank.
        int tie = System.Array.LastIndexOf(itsRecord, itsScore);

        // Example: with records 300, 200, 100, 50, 20 and a score of 150, the 50 and 100 shift
        // down and 150 is placed at rank 2. A score of 0 with an empty table matches slot 4 as a
        // tie.
        if ((itsRecord[4] < itsScore) && (tie < 0))
        {
            for (int i = 3; 0 <= i; i--)
            {
                if (itsScore < itsRecord[i])
                {
                    itsRecord[i + 1] = itsScore;
                    itsRecordDisplay[i + 1].SetValue(itsScore);
                    itsResultRank = i + 1;
                    update = true;
                    break;
                }
                else if (itsScore == itsRecord[i])
                {  // not update
                    // Ties are caught before the scan starts, so none reaches this branch.
                    itsResultRank = i;
                    break;
                }
                else
                {
                    // Zero slots are empty, so nothing is shifted out of them; the score is placed
                    // once a higher record is found or slot 0 is reached.
                    if (0 < itsRecord[i])
                    {
                        itsRecord[i + 1] = itsRecord[i];
                        itsRecordDisplay[i + 1].SetValue(itsRecord[i + 1]);
                    }
                    if (i == 0)
                    {
                        itsRecord[0] = itsScore;
                        itsRecordDisplay[0].SetValue(itsScore);
                        itsResultRank = 0;
                        update = true;
                    }
                }
            }
        }
        else if (0 <= tie)
        {   // not update
            itsResultRank = tie;
        }

        if (itsResultRank < 5)
        {
            itsRecordDisplay[itsResultRank].Blink(5);
        }

        if (update)
        {
            // Each record keeps only its low 16 bits when packed, so values run up to 65535.
            byte[] data = new byte[5 * 2];
            for (int i = 0; i < 5; i++)
            {
                BitArreyUtil.SetInt(data, i * 16, 16, itsRecord[i]);
            }
            itsUserDataManager.WriteBytes(data);
        }

        // Clearing the flag stops GameQuit from ending the same game twice.
        itsGameFlag = false;
    }

    public void GameQuit()
    {   // appli background
        if (itsGameFlag)
        {
            GameEnd();
        }
    }

    public void GameLoop(int theLoopCount, int theLoopLength)
    {
        // Integer division happens before the multiplication by the count: a length of 6 gives 16
        // / 4 = 4 per loop, a length of 5 gives 9 / 4 = 2, and a length of 2 gives nothing.
        int addScore = (theLoopLength - 2) * (theLoopLength - 2) / 4 * theLoopCount;
        itsScore += addScore;
        itsScoreDisplay.SetValue(itsScore);
    }
}
