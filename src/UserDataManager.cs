using UnityEngine;
using System;

/// <summary>
/// Keeps a block of bytes in PlayerPrefs under its own key, as Base64 text.
/// </summary>
public class UserDataManager : MonoBehaviour
{
    public string itsPrefsKey;

    /// <summary>
    /// Returns the bytes saved before, or null when nothing is saved.
    /// </summary>
    public byte[] ReadBytes()
    {
        string text = PlayerPrefs.GetString(itsPrefsKey, "");
        if (text.Length == 0)
        {
            return null;
        }
        return Convert.FromBase64String(text);
    }

    public void WriteBytes(byte[] theBytes)
    {
        PlayerPrefs.SetString(itsPrefsKey, Convert.ToBase64String(theBytes));
    }
}
