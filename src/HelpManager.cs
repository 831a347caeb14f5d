/*
 * Shows a four-page help panel whose art is built the first time it opens, from one mask texture.
 * Setup whitens that texture with AlphaTextureUtil, cuts page, button, label and page-mark sprites
 * from fixed pixel rectangles, and assigns them to named children of HelpPanel. HelpPage swaps the
 * body sprite and moves the page mark next to the chosen page. HelpClose only hides the panel, so
 * the last page stays selected when the panel opens again.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpManager : MonoBehaviour
{
    public Texture2D itsHelpTexture;

    private Sprite[] itsHelpSprite = new Sprite[4];
    private Transform itsTransform;
    private Transform itsPanel;
    private Transform itsPageMark;
    private Image itsHelpImage;
    /// <summary>
    /// Stays at -1 until Setup has run; OpenHelp uses this to tell whether the sprites exist yet.
    /// </summary>
    private int itsCurrentPage = -1;

    private void Awake()
    {
        itsTransform = transform;
        itsPanel = itsTransform.Find("HelpPanel");
        itsPageMark = itsPanel.Find("PageMark");
        // HelpPanel must have PageMark and HelpBody children; if a name is missing, Find returns
        // null and these calls throw.
        itsHelpImage = itsPanel.Find("HelpBody").GetComponent<Image>();
    }

    public void OpenHelp()
    {
        if (itsCurrentPage < 0)
        {
            Setup();
        }

        itsPanel.gameObject.SetActive(true);
    }

    private void Setup()
    {
        Texture2D texture = AlphaTextureUtil.MakeWhiteTexture(itsHelpTexture);
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        float pixelsPerUnit = 100f;
        SpriteMeshType spriteMeshType = SpriteMeshType.FullRect;

        // Each page is a 508 by 476 pixel cell in a two-by-two grid, with rectangles measured from
        // the texture's bottom-left corner: page 0 is top-left, 1 top-right, 2 bottom-left and 3
        // bottom-right.
        itsHelpSprite[0] = Sprite.Create(texture, new Rect(2f, 546f, 508f, 476f),
                                         pivot, pixelsPerUnit, 0, spriteMeshType);

        itsHelpSprite[1] = Sprite.Create(texture, new Rect(514f, 546f, 508f, 476f),
                                         pivot, pixelsPerUnit, 0, spriteMeshType);

        itsHelpSprite[2] = Sprite.Create(texture, new Rect(2f, 66f, 508f, 476f),
                                         pivot, pixelsPerUnit, 0, spriteMeshType);

        itsHelpSprite[3] = Sprite.Create(texture, new Rect(514f, 66f, 508f, 476f),
                                         pivot, pixelsPerUnit, 0, spriteMeshType);

        // Button ---------------------------------
        Sprite sprite = Sprite.Create(texture, new Rect(326f, 6f, 52f, 52f),
                                      pivot, pixelsPerUnit, 0, spriteMeshType);
        // All four page buttons and the close button share one background sprite.
        itsPanel.Find("PageButton1").GetComponent<Image>().sprite = sprite;
        itsPanel.Find("PageButton2").GetComponent<Image>().sprite = sprite;
        itsPanel.Find("PageButton3").GetComponent<Image>().sprite = sprite;
        itsPanel.Find("PageButton4").GetComponent<Image>().sprite = sprite;
        itsPanel.Find("CloseButton").GetComponent<Image>().sprite = sprite;

        // Label ----------------------------------
        sprite = Sprite.Create(texture, new Rect(6f, 6f, 52f, 52f),
                               pivot, pixelsPerUnit, 0, spriteMeshType);
        // Labels are 52-pixel squares taken from the bottom strip of the texture, spaced 64 pixels
        // apart.
        itsPanel.Find("PageLabel1").GetComponent<Image>().sprite = sprite;

        sprite = Sprite.Create(texture, new Rect(70f, 6f, 52f, 52f),
                               pivot, pixelsPerUnit, 0, spriteMeshType);
        itsPanel.Find("PageLabel2").GetComponent<Image>().sprite = sprite;

        sprite = Sprite.Create(texture, new Rect(134f, 6f, 52f, 52f),
                               pivot, pixelsPerUnit, 0, spriteMeshType);
        itsPanel.Find("PageLabel3").GetComponent<Image>().sprite = sprite;

        sprite = Sprite.Create(texture, new Rect(198f, 6f, 52f, 52f),
                               pivot, pixelsPerUnit, 0, spriteMeshType);
        itsPanel.Find("PageLabel4").GetComponent<Image>().sprite = sprite;

        sprite = Sprite.Create(texture, new Rect(262f, 6f, 52f, 52f),
                               pivot, pixelsPerUnit, 0, spriteMeshType);
        itsPanel.Find("CloseLabel").GetComponent<Image>().sprite = sprite;

        sprite = Sprite.Create(texture, new Rect(386f, 2f, 60f, 60f),
                               pivot, pixelsPerUnit, 0, spriteMeshType);
        itsPanel.Find("PageMark").GetComponent<Image>().sprite = sprite;

        // -----------------------------------------
        itsCurrentPage = 0;
        itsHelpImage.sprite = itsHelpSprite[itsCurrentPage];
        // This matches HelpPage(0), so the mark sits next to the first page label.
        itsPageMark.localPosition = new Vector3(-256f, 180f, 0f);
    }

    public void HelpPage(int thePage)
    {
        // thePage must be 0 to 3, and OpenHelp must have run first. The mark moves 70 units down
        // per page, from y 180 on page 0 to y -30 on page 3.
        itsHelpImage.sprite = itsHelpSprite[thePage];
        itsPageMark.localPosition = new Vector3(-256f, 180f - thePage * 70f, 0f);
        itsCurrentPage = thePage;
    }

    public void HelpClose()
    {
        itsPanel.gameObject.SetActive(false);
    }
}
