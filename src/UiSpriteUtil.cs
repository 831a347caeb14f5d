using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gives buttons and toggles their sprites from the shared tables.
/// </summary>
static public class UiSpriteUtil
{
    /// <summary>
    /// Four sprites from theStart: normal, highlighted, pressed and disabled.
    /// </summary>
    static public void SetupButtonS(Transform theButton, Sprite[] theTable, int theStart)
    {
        theButton.GetComponent<Image>().sprite = theTable[theStart];
        SpriteState state = new SpriteState();
        state.highlightedSprite = theTable[theStart + 1];
        state.pressedSprite = theTable[theStart + 2];
        state.disabledSprite = theTable[theStart + 3];
        theButton.GetComponent<Button>().spriteState = state;
    }

    /// <summary>
    /// Each Toggle under theParent gets the background theTable[0] and the check mark theTable[1].
    /// </summary>
    static public void SetupTogglesT(Transform theParent, Sprite[] theTable)
    {
        for (int i = 0; i < theParent.childCount; i++)
        {
            Toggle toggle = theParent.GetChild(i).GetComponent<Toggle>();
            if (toggle)
            {
                toggle.GetComponent<Image>().sprite = theTable[0];
                ((Image)toggle.graphic).sprite = theTable[1];
            }
        }
    }
}
