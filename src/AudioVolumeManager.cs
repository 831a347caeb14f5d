/*
 * Keeps a volume position from 0 to 1000, loads it from PlayerPrefs under an optional key and
 * saves it there, and maps it onto the global AudioListener volume along an exponential curve;
 * LinearToPosition is the inverse of that curve.
 */
using UnityEngine;

public class AudioVolumeManager : MonoBehaviour
{
    /// <summary>
    /// An empty key turns off both the loading in Awake and the writing in SavePrefs.
    /// </summary>
    public string itsPrefsKey;
    public int itsDefaultPosition;

    private int itsCurrentPosition;

    private void Awake()
    {
        if (0 < itsPrefsKey.Length)
        {
            itsCurrentPosition = Mathf.Clamp(PlayerPrefs.GetInt(itsPrefsKey, itsDefaultPosition),
                                             0, 1000);
        }
        else
        {
            itsCurrentPosition = Mathf.Clamp(itsDefaultPosition, 0, 1000);
        }
        SetAudioVolume(itsCurrentPosition);
    }

    public void SetVolumePosition(int thePosition)
    {
        itsCurrentPosition = Mathf.Clamp(thePosition, 0, 1000);
        SetAudioVolume(itsCurrentPosition);
    }

    public int LinearToPosition(float theLinearPosition)
    {
        return Mathf.RoundToInt(Mathf.Log(theLinearPosition * 100f + 1f, 101f) * 1000f);
    }

    public int RefVolumePosition()
    {
        return itsCurrentPosition;
    }

    public void SavePrefs()
    {
        if (0 < itsPrefsKey.Length)
        {
            PlayerPrefs.SetInt(itsPrefsKey, itsCurrentPosition);
        }
    }

    private void SetAudioVolume(int thePosition)
    {
        // Position 0 gives 0, position 500 gives about 0.09 and position 1000 gives 1.
        AudioListener.volume = Mathf.Clamp01((Mathf.Pow(101f, thePosition * 0.001f) - 1f) / 100f);
    }
}
