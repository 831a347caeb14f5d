/*
 * Skins the left and right UI panels once at startup with sprite tables from GameSpriteProvider,
 * fills in the version text, then removes this component. Every child is looked up by exact name,
 * so a renamed child makes Find return null and the chained call throw.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSetup : MonoBehaviour
{
    public TextAsset itsVersionText;

    private void Start()
    {
        Transform trans = transform;
        Transform leftPanel = trans.Find("LeftPanel");
        Transform rightPanel = trans.Find("RightPanel");
        Transform audioVolume = leftPanel.Find("AudioVolumeSetting");

        Sprite[] dialSprite = GameSpriteProvider.GetDialTable();
        Sprite[] buttonSprite = GameSpriteProvider.GetButtonTable();
        Sprite[] digitSprite = GameSpriteProvider.GetDigitTable();
        Sprite[] labelSprite = GameSpriteProvider.GetLabelTable();

        // Left panel
        leftPanel.Find("VersionText").GetComponent<Text>().text = itsVersionText.text;

        // The label table order used here is 0 score, 1 record, 2 window size and 3 volume.
        leftPanel.Find("WindowLabel").GetComponent<Image>().sprite = labelSprite[2];
        // The toggle group under WindowSizeSetting is skinned from its own toggle table.
        UiSpriteUtil.SetupTogglesT(leftPanel.Find("WindowSizeSetting"), GameSpriteProvider.GetToggleTable());
        leftPanel.Find("VolumeLabel").GetComponent<Image>().sprite = labelSprite[3];

        // Dial table entry 0 goes to the AudioVolumeSetting image itself, entry 1 to the pointer,
        // and entry 2 is shared by AudioVolumeButtonU and AudioVolumeButtonD.
        audioVolume.GetComponent<Image>().sprite = dialSprite[0];
        audioVolume.Find("AudioVolumePointer").GetComponent<Image>().sprite = dialSprite[1];
        audioVolume.Find("AudioVolumeButtonU").GetComponent<Image>().sprite = dialSprite[2];
        audioVolume.Find("AudioVolumeButtonD").GetComponent<Image>().sprite = dialSprite[2];

        // Each button takes four sprites from the table, starting at 0, 4 and 8.
        UiSpriteUtil.SetupButtonS(leftPanel.Find("QuitButton"), buttonSprite, 0);
        UiSpriteUtil.SetupButtonS(leftPanel.Find("HelpButton"), buttonSprite, 4);

        // Right panel
        UiSpriteUtil.SetupButtonS(rightPanel.Find("StartButton"), buttonSprite, 8);

        rightPanel.Find("ScoreLabel").GetComponent<Image>().sprite = labelSprite[0];
        // The score display, the five record displays and the tile-remaining display all share one
        // digit sprite table.
        rightPanel.Find("ScoreDisplay").GetComponent<NumberDisplay>().SetDigitSprites(digitSprite);
        rightPanel.Find("RecordLabel").GetComponent<Image>().sprite = labelSprite[1];

        rightPanel.Find("RecordDisplay0").GetComponent<NumberDisplay>().SetDigitSprites(digitSprite);
        rightPanel.Find("RecordDisplay1").GetComponent<NumberDisplay>().SetDigitSprites(digitSprite);
        rightPanel.Find("RecordDisplay2").GetComponent<NumberDisplay>().SetDigitSprites(digitSprite);
        rightPanel.Find("RecordDisplay3").GetComponent<NumberDisplay>().SetDigitSprites(digitSprite);
        rightPanel.Find("RecordDisplay4").GetComponent<NumberDisplay>().SetDigitSprites(digitSprite);
        rightPanel.Find("TileRemainDisplay").GetComponent<NumberDisplay>().SetDigitSprites(digitSprite);

        // Destroying only this component leaves the objects it set up in place.
        Destroy(this);
    }
}
