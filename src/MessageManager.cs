/*
 * Shows one message sprite in a single Image for three seconds. Other code reaches it through the
 * static ShowMessage, which uses the instance recorded in Start; message 0 appears at startup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MessageManager : MonoBehaviour
{
    public Image itsImage;

    static private MessageManager itsInstance;
    static private Sprite[] itsSprite;

    private void Start()
    {
        itsInstance = this;
        itsSprite = MessageSpriteProvider.GetSpriteTable();
        SetMessage(0);
    }

    private void SetMessage(int theIndex)
    {
        itsImage.sprite = itsSprite[theIndex];
        itsImage.enabled = true;
        // Stopping the previous timer gives each new message its full three seconds.
        StopAllCoroutines();
        StartCoroutine("MessageSequence");
    }

    private IEnumerator MessageSequence()
    {
        yield return new WaitForSeconds(3f);
        itsImage.enabled = false;
        itsImage.sprite = null;
    }

    static public void ShowMessage(int theIndex)
    {
        itsInstance.SetMessage(theIndex);
    }
}
