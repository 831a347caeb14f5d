using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// A row of digit images. Sprites 0 to 9 are the digits, 10 a blank and 11 the cancel mark; the
/// value is kept, so it shows once the sprites arrive, whichever comes first.
/// </summary>
public class NumberDisplay : MonoBehaviour
{
    public Image[] itsDigitImage;

    private Sprite[] itsDigitSprites;
    private int[] itsDigit;

    private void Awake()
    {
        itsDigit = new int[itsDigitImage.Length];
        for (int i = 0; i < itsDigit.Length; i++)
        {
            itsDigit[i] = 10;
        }
    }

    public void SetDigitSprites(Sprite[] theSprites)
    {
        itsDigitSprites = theSprites;
        ShowDigits();
    }

    /// <summary>
    /// Right-aligned with blanks before it; a value wider than the row shows as all nines.
    /// </summary>
    public void SetValue(int theValue)
    {
        int value = theValue;
        for (int i = itsDigit.Length - 1; 0 <= i; i--)
        {
            if ((value == 0) && (i < itsDigit.Length - 1))
            {
                itsDigit[i] = 10;
            }
            else
            {
                itsDigit[i] = value % 10;
                value = value / 10;
            }
        }
        if (0 < value)
        {
            for (int i = 0; i < itsDigit.Length; i++)
            {
                itsDigit[i] = 9;
            }
        }
        ShowDigits();
    }

    /// <summary>
    /// Shows theCount cancel marks, right-aligned.
    /// </summary>
    public void CancelValue(int theCount)
    {
        for (int i = 0; i < itsDigit.Length; i++)
        {
            itsDigit[i] = (itsDigit.Length - theCount <= i) ? 11 : 10;
        }
        ShowDigits();
    }

    public void Blink(int theTimes)
    {
        StopAllCoroutines();
        StartCoroutine("BlinkSequence", theTimes);
    }

    private IEnumerator BlinkSequence(int theTimes)
    {
        for (int i = 0; i < theTimes; i++)
        {
            SetVisible(false);
            yield return new WaitForSeconds(0.2f);
            SetVisible(true);
            yield return new WaitForSeconds(0.2f);
        }
    }

    private void SetVisible(bool theValue)
    {
        foreach (Image image in itsDigitImage)
        {
            image.enabled = theValue;
        }
    }

    private void ShowDigits()
    {
        if (itsDigitSprites != null)
        {
            for (int i = 0; i < itsDigit.Length; i++)
            {
                itsDigitImage[i].sprite = itsDigitSprites[itsDigit[i]];
            }
        }
    }
}
