/*
 * Turns a text-format BMFont descriptor into a BELVONIAFont. LoadFont first requires a Material in
 * Resources, found under the materials path plus the asset's name. It then calls ParseBMFontText,
 * which reads the common, char and kerning lines into the private Int* records through
 * FindKeyValue. LoadFont converts those pixel values into world-space quads, UV rectangles,
 * advances and kerning amounts. A missing material, a font with more than one page, or a font with
 * no chars yields null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class BELVONIAFontReader
{
	/// <summary>
	/// Loads the font.
	/// </summary>
	/// <param name="fontTextAsset">Font text asset.</param>
	public static BELVONIAFont LoadFont(TextAsset fontTextAsset)
	{
		BELVONIAFont font = new BELVONIAFont();

        string materialPath = BELVONIATextureReader.TEXTURE_MATERIALS_PATH + fontTextAsset.name;
        font.material = Resources.Load(materialPath) as Material;
        if (font.material != null)
        {
			IntFontInfo fontInfo = ParseBMFontText(fontTextAsset);
			// Parsing returns null when the common line reports a page count other than one; a
			// font with no char lines is rejected here as well.
			if(fontInfo == null || fontInfo.chars.Count == 0)
			{
				return null;
			}

            float texW = fontInfo.scaleW;
            float texH = fontInfo.scaleH;
            float baseLine = fontInfo.lineHeight;
            // The font was just created, so its default targetOrthoSize and targetHeight apply: 2
            // * 1 / 640 = 0.003125, which turns a 32-pixel line height into 0.1 units.
            float pixelToWorld = 2f * font.targetOrthoSize / font.targetHeight;
            font.lineHeight = baseLine * pixelToWorld;

            float largestWidth = 0;
			
			foreach(IntChar intChar in fontInfo.chars)
			{
				BELVONIAFont.BELVONIAFontChar belvoniaFontChar = new BELVONIAFont.BELVONIAFontChar();
                int x = intChar.x;
                int y = intChar.y;
                int width = intChar.width;
                int height = intChar.height;
                int offsetX = intChar.xoffset;
                int offsetY = intChar.yoffset;
                int advanceX = intChar.xadvance;

                float vertX = offsetX * pixelToWorld;
                // BMFont y grows downward from the line top while world y grows upward. The
                // glyph's top edge therefore sits (lineHeight - yoffset) pixels above the line
                // origin, and p1 goes down from it by the glyph height.
                float vertY = (baseLine - offsetY) * pixelToWorld;



                belvoniaFontChar.p0 = new Vector3(vertX, vertY, 0);
                belvoniaFontChar.p1 = new Vector3(vertX + width * pixelToWorld, vertY - height * pixelToWorld, 0);

                // flipTextureY is false on a fresh font, so the else branch is the one that runs
                // during loading.
                if (font.flipTextureY)
                {
                    belvoniaFontChar.uv0 = new Vector2(x / texW, y / texH);
                    belvoniaFontChar.uv1 = new Vector2(belvoniaFontChar.uv0.x + width / texW, belvoniaFontChar.uv0.y + height / texH);
                }
                else
                {
                    // Unity's V origin is at the bottom, so atlas rows are flipped: in a
                    // 256-pixel-high atlas, a glyph at y 0 that is 32 pixels tall gets V running
                    // from 1 down to 0.875.
                    belvoniaFontChar.uv0 = new Vector2(x / texW, 1f - y / texH);
                    belvoniaFontChar.uv1 = new Vector2(belvoniaFontChar.uv0.x + width / texW, belvoniaFontChar.uv0.y - height / texH);
                }

                belvoniaFontChar.advance = advanceX * pixelToWorld;

                // largestWidth tracks the widest advance, not the widest quad.
                largestWidth = Mathf.Max(belvoniaFontChar.advance, largestWidth);
                // Dictionary.Add throws ArgumentException if two char lines share an id.
                font.chars.Add((char) intChar.id, belvoniaFontChar);
			}

            font.largestWidth = largestWidth;

            font.kerning = new BELVONIAFont.BELVONIAFontKerning[fontInfo.kernings.Count];
			for (int i = 0; i < font.kerning.Length; i++)
			{
				BELVONIAFont.BELVONIAFontKerning kern = new BELVONIAFont.BELVONIAFontKerning();
				kern.c0 = fontInfo.kernings[i].first;
				kern.c1 = fontInfo.kernings[i].second;
				// Kerning keeps the raw character codes from the file and scales only the amount.
				kern.amount = fontInfo.kernings[i].amount * pixelToWorld;
				font.kerning[i] = kern;
			}

            return font;
        }
        else
        {
			Debug.LogError("Error: font material not found at path = "+materialPath);
			return null;
        }
	}

    private static IntFontInfo ParseBMFontText(TextAsset fontTextAsset)
	{
		IntFontInfo fontInfo = new IntFontInfo();

		Stream textStream = new MemoryStream(fontTextAsset.bytes);
		StreamReader str = new StreamReader(textStream);

		string line;
		while ((line = str.ReadLine()) != null)
		{
			// Tokens are split on single spaces; consecutive spaces give empty tokens, which
			// FindKeyValue skips because they are shorter than any key.
			string[] tokens = line.Split(' ');
			// Only common, char and kerning lines are read; every other line type is ignored.
			if(tokens[0] == "common")
			{
				fontInfo.lineHeight = int.Parse(FindKeyValue(tokens, "lineHeight"));
				fontInfo.scaleW = int.Parse(FindKeyValue(tokens, "scaleW"));
				fontInfo.scaleH = int.Parse(FindKeyValue(tokens, "scaleH"));
                int pages = int.Parse(FindKeyValue(tokens, "pages"));

                if(pages != 1)
                {
					Debug.LogError("Error: Only one page supported in font. Please change the setting and re-export.");
					return null;
                }
            }
            else if (tokens[0] == "char")
            {
				IntChar intChar = new IntChar();
				intChar.id = int.Parse(FindKeyValue(tokens, "id"));
				intChar.x = int.Parse(FindKeyValue(tokens, "x"));
				intChar.y = int.Parse(FindKeyValue(tokens, "y"));
				intChar.width = int.Parse(FindKeyValue(tokens, "width"));
				intChar.height = int.Parse(FindKeyValue(tokens, "height"));
				intChar.xoffset = int.Parse(FindKeyValue(tokens, "xoffset"));
				intChar.yoffset = int.Parse(FindKeyValue(tokens, "yoffset"));
				intChar.xadvance = int.Parse(FindKeyValue(tokens, "xadvance"));

				fontInfo.chars.Add(intChar);
            }
			else if (tokens[0] == "kerning")
            {
				IntKerning kern = new IntKerning();
				kern.first = int.Parse(FindKeyValue(tokens, "first"));
				kern.second = int.Parse(FindKeyValue(tokens, "second"));
				kern.amount = int.Parse(FindKeyValue(tokens, "amount"));

				fontInfo.kernings.Add(kern);
			}
		}

		str.Close();
		return fontInfo;
	}

	/// <summary>
	/// Returns the text after the first token that starts with the key followed by '='. A key such
	/// as x does not match xoffset, because the '=' must come right after the key. A token with
	/// nothing after '=', or a key that is absent, gives string.Empty, and the int.Parse calls
	/// above then throw FormatException.
	/// </summary>
	private static string FindKeyValue(string[] tokens, string key)
	{
		string token = key + "=";

		for (int i = 0; i < tokens.Length; i++)
		{
			if (tokens[i].Length > token.Length && tokens[i].Substring(0, token.Length) == token)
			{
				return tokens[i].Substring(token.Length);
			}
		}

		return string.Empty;
	}

	private class IntChar
	{
		public int id;
		public int x;
		public int y;
		public int width;
		public int height;
		public int xoffset;
		public int yoffset;
		public int xadvance;
	}

	private class IntKerning
	{
		public int first;
		public int second;
		public int amount;
	}

	/// <summary>
	/// Raw pixel values from the file, before conversion to world units.
	/// </summary>
	private class IntFontInfo
	{
		public int scaleW;
		public int scaleH;
		public int lineHeight;

		public List<IntChar> chars = new List<IntChar>();
		public List<IntKerning> kernings = new List<IntKerning>();
	}
}
