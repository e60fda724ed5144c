/*
 * Keeps a bitmap font's glyph quads, UV rectangles, advances and kerning pairs, all already
 * converted to world units. It also caches one instance per font TextAsset name in a static
 * dictionary. GetFontFromFontAsset is the entry point: on a cache miss it has BELVONIAFontReader
 * build the font and stores the result. ReleaseFont and ReleaseAllFonts drop cache entries and ask
 * Unity to unload assets that nothing references any more.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BELVONIAFont
{
    public UnityEngine.Object bmFont;
    public Material material;
    public Texture texture;

    /// <summary>
    /// LoadFont reads this screen height in pixels and this orthographic size to derive its
    /// pixel-to-world factor, 2 * targetOrthoSize / targetHeight; with these defaults one pixel
    /// maps to 0.003125 units.
    /// </summary>
    public int targetHeight = 640;
    public float targetOrthoSize = 1;
    public bool dupeCaps;
    public bool flipTextureY;
    public float lineHeight;
    public Dictionary<char, BELVONIAFontChar> chars = new Dictionary<char, BELVONIAFontChar>();
    public BELVONIAFontKerning[] kerning;

    /// <summary>
    /// Largest glyph advance in world units, filled by LoadFont.
    /// </summary>
    public float largestWidth = 0;

    /// <summary>
    /// Contains chars avaiable for current font
    /// </summary>
    public class BELVONIAFontChar
    {
        /// <summary>
        /// Quad corners relative to the pen position: p0 is the top-left and p1 the bottom-right,
        /// so p1.y lies below p0.y.
        /// </summary>
        public Vector3 p0, p1;
        public Vector3 uv0, uv1;
        public float advance;
    }

    /// <summary>
    /// Contains kernings things
    /// </summary>
    public class BELVONIAFontKerning
    {
        public int c0, c1;
        public float amount;
    }

    #region PRIVATE VARIABLES

    /// <summary>
    /// Cache keyed by TextAsset name, so two assets that share a name share one entry.
    /// </summary>
    private static Dictionary<string, BELVONIAFont> _fonts = new Dictionary<string, BELVONIAFont>();

    #endregion

    #region PUBLIC METHODS

    /// <summary>
    /// Returns a BMF Font described by a TextAsset created with a BMF exporter
    /// </summary>
    /// <param name="fontAsset"></param>
    /// <returns></returns>
    public static BELVONIAFont GetFontFromFontAsset(TextAsset fontAsset)
    {
        if (fontAsset)
        {
            if (_fonts.ContainsKey(fontAsset.name))
            {
                return _fonts[fontAsset.name];
            }

            // A null result from LoadFont is cached as well, so later calls for this name return
            // null without trying to load again.
            BELVONIAFont bmFont = BELVONIAFontReader.LoadFont(fontAsset);
            _fonts.Add(fontAsset.name, bmFont);

            return bmFont;
        }

        Debug.LogError("Error: Font asset is null");
        return null;
    }

    /// <summary>
    /// Releases all Cached BELVONIAFonts
    /// </summary>
    public static void ReleaseAllFonts()
    {
        if (_fonts.Count > 0)
        {
            foreach (KeyValuePair<string, BELVONIAFont> keyValuePair in _fonts)
            {
                Debug.Log("releasing font = " + keyValuePair.Key);
            }

            _fonts.Clear();
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Releases a reference (if found) to a BELVONIAFont
    /// </summary>
    /// <param name="font"></param>
    public static void ReleaseFont(BELVONIAFont font)
    {
        foreach (KeyValuePair<string, BELVONIAFont> keyValuePair in _fonts)
        {
            // Matches by reference. The break right after Remove stops the enumeration, because
            // continuing a foreach over a dictionary that has just been modified would throw.
            if (keyValuePair.Value == font)
            {
                Debug.Log("Releasing texture = " + keyValuePair.Key);
                _fonts.Remove(keyValuePair.Key);
                Resources.UnloadUnusedAssets();
                break;
            }
        }
    }

    #endregion
}
