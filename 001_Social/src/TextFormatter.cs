/*
 * Reflows description text by inserting line breaks. Text containing any Unicode OtherLetter
 * character is returned as is when the language is Korean, Chinese or Japanese, and is otherwise
 * cut into 24-character lines. All other text is word-wrapped by estimated character widths
 * against a line width of 44, and each full line is justified by widening its spaces.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Text.RegularExpressions;

public class TextFormatter  {

	public TextFormatter()
	{}

	static bool ContainsWeirdCharacters(string text)
	{
		foreach (var c in text)
		{
			var cat = char.GetUnicodeCategory(c);
			if (cat == UnicodeCategory.OtherLetter)
				return true;
		}
		return false;
	}

	public static string FormatCJK(string pDescription)
	{
		// Drops existing newlines, then cuts the text: 50 characters give lines of 24, 24 and 2,
		// while exactly 48 give 24 and 24 with no trailing newline.
		pDescription = pDescription.Replace("\n", string.Empty);
		const int lineWidth = 24;
		string preparedText = string.Empty;
		int i = 0;
		for (; i < pDescription.Length - lineWidth; i += lineWidth)
			preparedText = preparedText + pDescription.Substring(i, lineWidth) + "\n";
		if (i < pDescription.Length)
			preparedText += pDescription.Substring(i);
		return preparedText;
	}

    public static string FormatDescriptionText(string pDescription)
    {
		if (ContainsWeirdCharacters(pDescription))
		{
			if (BELVONIALocalizer.CurrentLanguage == "Korean" || 
				BELVONIALocalizer.CurrentLanguage == "Chinese" || 
				BELVONIALocalizer.CurrentLanguage == "Japanese")
			{
				return pDescription;
			}else
			{
				return FormatCJK(pDescription);
			}
		}

		// With no space there is no break point, so the text is returned unchanged.
		if (!pDescription.Contains(" "))
		{
			return pDescription;
		}
		
		pDescription = Regex.Replace(pDescription, @" {2,}", " ");
		Debug.Log("Prepared text:\n" + pDescription);
       
		float paddingWidth = 44f;
		char[] textChars = pDescription.ToCharArray();
		string preparedText = String.Empty;
		int startChar = 0;
		int charCount = 0;
		int wordchars = 0;
		float currentLineWidth = 0.0f;
		float currentWordWidth = 0.0f;
		
		for(int i = 0; i < textChars.Length; i++)
		{
			char c = textChars[i];
			charCount++;
			if(c.Equals(' '))
			{
				// wordchars marks the break just after this space, and currentWordWidth holds the
				// line width before it, which sets the justify padding.
				wordchars = charCount;
				currentWordWidth = currentLineWidth;
			}
			
			currentLineWidth += GetWidth(c);
			
			if(currentLineWidth >= paddingWidth)
			{
				if(wordchars == 0)
				{
					// No space has appeared on this line yet, so the break falls before the
					// overflowing character.
					wordchars = charCount - 1;
				}
				float paddingforline = paddingWidth - currentWordWidth;
				preparedText = preparedText + justify(new String(textChars, startChar,wordchars),paddingforline) + "\n";
				
				//prepare for next line
				i = startChar + wordchars;
				if(textChars[i] == ' ')
				{
					i++;
				}
				// The for loop's own i++ steps past this new startChar, so its character goes
				// uncounted; the charCount + 1 below covers it when copying the tail.
				startChar = i;
				charCount = 0;
				wordchars = 0;
				currentLineWidth = 0.0f;
				currentWordWidth = 0.0f;
			}
		}
		
		//add left out text too
		if(charCount > 0)
		{
			preparedText += new String(textChars,startChar,Math.Min(charCount + 1, textChars.Length - startChar)).Trim();
		}		
		return preparedText;
    }

	
	static float GetWidth(char c)
	{ 

		if(isPunctuation(c))
		{	
			return 0.2f;
		}

		if(isSmall(c))
		{	
			return 0.5f;
		}
		
		if(isSpace(c))
		{	
			return 0.8f;
		}
		
		//Big Letters
		if(isBig(c))
		{	
			return 1.4f;
		}
		
		//default len for other letters
		return 1.0f;
		
	}
	
	static bool isPunctuation(char c)
	{
		if(c == '.' || c == ',' || c == '!' || c == '?' )
		{
			return true;
		}
		
		return false;
	}
	
	
	static bool isSpace(char c)
	{
		
		return c == ' ';
	}
	
	
	static bool isSmall(char c)
	{
		return (c == 'l' || c=='i' || c=='j');
	}
	
	static bool isBig(char c)
	{
		if(Char.IsUpper(c))
		{
			return true;
		}
		
		if(c == 'w' || c=='m')
		{
			return true;   
		}
		
		return false;
	}
	
	
	static string justify(string text, float padding)
	{
		text = text.Trim();
		if(text.Length > 0 && text.Contains(" "))
		{
			// Adds one space per 0.6 of leftover width, rounded up, cycling left to right over the
			// gaps; for example, a padding of 3.0 gives 5 extra spaces. The '*' marker keeps a
			// newly added space from being counted as a gap.
			int spacesToInsert = Mathf.CeilToInt(padding/0.6f);
			int spacesInserted = 0;
			int index = 0;
			while(spacesInserted < spacesToInsert)
			{
				if(text[index] == ' ')
				{
					text = text.Insert(index+1,"*");
					spacesInserted++;
					index++;
				}
				index++;
				if(index == text.Length)
				{
					index = 0;
				}
			}
			text = text.Replace('*',' ');
		}
		return text;
	}

}
