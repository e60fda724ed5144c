/*
 * Maps the device's system language to an uppercase two-letter code by comparing the
 * SystemLanguage enum name, falling back to EN for English and for any language not listed.
 */
using UnityEngine;

public class LanguageHelper
{
    public static string GetISOEquivalentOfCurrentLanguage()
    {
        string lReturnedString = "EN";
        // Each branch compares the enum's name as text; adding a language means adding a branch
        // with its exact enum name, e.g. "Japanese" gives "JA".
        if (Application.systemLanguage.ToString() == "Spanish")
        {
            lReturnedString = "ES";
        }
        else if (Application.systemLanguage.ToString() == "French")
        {
            lReturnedString = "FR";
        }
        else if (Application.systemLanguage.ToString() == "German")
        {
            lReturnedString = "DE";
        }
        else if (Application.systemLanguage.ToString() == "Italian")
        {
            lReturnedString = "IT";
        }
        else if (Application.systemLanguage.ToString() == "Russian")
        {
            lReturnedString = "RU";
        }
        else if (Application.systemLanguage.ToString() == "Korean")
        {
            lReturnedString = "KO";
        }
        else if (Application.systemLanguage.ToString() == "Japanese")
        {
            lReturnedString = "JA";
        }
        else if (Application.systemLanguage.ToString() == "Chinese")
        {
            lReturnedString = "ZH";
        }
        return lReturnedString;
    }
}
