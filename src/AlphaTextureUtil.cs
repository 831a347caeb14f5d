/*
 * Produces a same-sized white RGBA texture whose alpha is the source's red channel inverted, so
 * the source acts only as a mask.
 */
using UnityEngine;

public class AlphaTextureUtil
{
    static public Texture2D MakeWhiteTexture(Texture2D theAlphaTexture)
    {
        int width = theAlphaTexture.width;
        int height = theAlphaTexture.height;
        Texture2D whiteTexture = new Texture2D(width, height, TextureFormat.RGBA32, false);
        Color pixel;
        Color white = new Color(1f, 1f, 1f, 1f);

        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                pixel = theAlphaTexture.GetPixel(x, y);
                // A red of 0 gives opaque white, a red of 1 gives full transparency, and a red of
                // 0.25 gives an alpha of 0.75.
                white.a = 1f - pixel.r;
                whiteTexture.SetPixel(x, y, white);
            }
        }
        whiteTexture.Apply();

        return whiteTexture;
    }
}
