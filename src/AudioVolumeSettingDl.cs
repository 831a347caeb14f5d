/*
 * Connects a dial control to the AudioVolumeManager on the same object. The dial works in steps
 * from 0 to 100, and each step is worth ten manager positions. While the dial is turned, the
 * LoopAudio on the same object plays; releasing the dial saves the setting and fades the sound
 * out.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioVolumeSettingDl : MonoBehaviour
{
    public UiDialControll itsUiDial;
    public Text itsAudioVolumeDisplay;

    private AudioVolumeManager itsAudioVolumeManager;
    private LoopAudio itsLoopAudio;
    private int itsPosition;

    private void Awake()
    {
        itsAudioVolumeManager = GetComponent<AudioVolumeManager>();
        itsLoopAudio = GetComponent<LoopAudio>();
    }

    private void Start()
    {
        itsUiDial.SetDelegate(OnDialStart, OnDialStop, OnDialValue);

        // Start runs after the manager's Awake has loaded the saved position, so a stored 903
        // becomes dial step 90.
        itsPosition = Mathf.RoundToInt(itsAudioVolumeManager.RefVolumePosition() * 0.1f);
        itsUiDial.SetValue(itsPosition);
        if (itsAudioVolumeDisplay)
        {
            itsAudioVolumeDisplay.text = itsPosition.ToString("N0");
        }
    }

    private void OnDialStart()
    {
        itsLoopAudio.PlayAudio(0.1f);
    }

    private void OnDialStop()
    {
        itsAudioVolumeManager.SavePrefs();
        itsLoopAudio.StopAudio(0.1f);
    }

    private void OnDialValue(int theValue)
    {
        itsPosition = theValue;
        // Step 90 sets position 900, which the manager then clamps to the range 0 to 1000.
        itsAudioVolumeManager.SetVolumePosition(itsPosition * 10);
        if (itsAudioVolumeDisplay)
        {
            itsAudioVolumeDisplay.text = itsPosition.ToString("N0");
        }
    }
}
