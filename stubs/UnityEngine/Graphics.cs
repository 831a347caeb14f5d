// Stand-in for Unity's textures, sprites, sprite renderer and text asset, written for this
// project's callers; it is not Unity. Nothing is drawn: the host reads what would be shown.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32
    }

    public enum SpriteMeshType
    {
        FullRect
    }

    /// <summary>
    /// A readable texture held as pixels in memory, clear until set.
    /// </summary>
    public class Texture2D : Object
    {
        readonly Color[] itsPixels;

        public Texture2D(int theWidth, int theHeight)
        {
            width = theWidth;
            height = theHeight;
            itsPixels = new Color[theWidth * theHeight];
        }

        /// <summary>
        /// In this stub the format and mip chain are ignored and one Color is kept per pixel; Unity
        /// stores the texture in the given format and builds mipmaps when asked.
        /// </summary>
        public Texture2D(int theWidth, int theHeight, TextureFormat theFormat, bool theMipChain) : this(theWidth, theHeight)
        {
        }

        public int width { get; }

        public int height { get; }

        public Color GetPixel(int theX, int theY)
        {
            return itsPixels[theY * width + theX];
        }

        public void SetPixel(int theX, int theY, Color theColor)
        {
            itsPixels[theY * width + theX] = theColor;
        }

        /// <summary>
        /// Apply does nothing in this stub; in Unity it uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Vector4 border { get; private set; }

        public static Sprite Create(Texture2D theTexture, Rect theRect, Vector2 thePivot, float thePixelsPerUnit,
                                    uint theExtrude, SpriteMeshType theMeshType)
        {
            return Create(theTexture, theRect, thePivot, thePixelsPerUnit, theExtrude, theMeshType, new Vector4());
        }

        public static Sprite Create(Texture2D theTexture, Rect theRect, Vector2 thePivot, float thePixelsPerUnit,
                                    uint theExtrude, SpriteMeshType theMeshType, Vector4 theBorder)
        {
            return new Sprite { texture = theTexture, rect = theRect, pivot = thePivot, pixelsPerUnit = thePixelsPerUnit, border = theBorder };
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
        public Vector2 size;
    }

    public class TextAsset : Object
    {
        public TextAsset(string theText)
        {
            text = theText;
        }

        public string text { get; }
    }
}
