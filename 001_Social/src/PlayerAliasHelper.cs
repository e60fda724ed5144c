/*
 * Produces the name shown for the player. It starts from the localized default text and replaces
 * it with the wrapper's alias when the player is authenticated and the alias is non-null.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAliasHelper
{
    private const string PLAYER1_TXT = "Player1Text";

    public static string GetTrimmedPlayerAlias()
    {
        string result = BELVONIALocalizer.LocalizeText(PLAYER1_TXT);
        GameCenterWrapper wrapper = GameCenterWrapperFactory.GetInstanceForCurrentDevice();

        if (wrapper.IsPlayerAuthenticated())
        {
            string playerAlias = wrapper.GetPlayerAlias();
            if (playerAlias != null)
            {
                // Aliases over ten characters keep their first ten plus "...". For example, a
                // 15-character alias loses 5 characters and becomes 13 characters long.
                if (playerAlias.Length > 10)
                {
                    int charToRemove = playerAlias.Length - 10;
                    playerAlias = playerAlias.Remove(playerAlias.Length - charToRemove) + "...";
                }
                result = playerAlias;
            }
        }
        return result;
    }
}
