/*
 * Turns a named message and its parsed payload into one of the game-state modifier message types.
 * Each type's static RespondsToMessage test is asked in a fixed order, and the first type that
 * accepts the name and payload is constructed with them. When no type accepts, the result is null,
 * so MessageFactory can offer the data to the next factory in its list.
 */
using System.Collections;
using UnityEngine;

public class GameStateModifierMessageFactory : MessageFactoryType
{
	/// <summary>
	/// Order matters here. If two types would accept the same name and payload, only the one tested
	/// first is built, so a type added earlier in the chain can take messages from the types after
	/// it.
	/// </summary>
	public PBBaseMessage MessageFromData (string pName, Hashtable pPayload)
	{
		PBBaseMessage gameStateModifierMessage = null;
		if (ShowAdsBeforeFramesGameStateModifierMessage.RespondsToMessage(pName, pPayload))
		{
			gameStateModifierMessage = new ShowAdsBeforeFramesGameStateModifierMessage(pName, pPayload);
		}
		else if (DLCGameStateModifierMessage.RespondsToMessage(pName, pPayload))
		{
			gameStateModifierMessage = new DLCGameStateModifierMessage(pName, pPayload);
		}
		else if (WeeklyLevelsGameStateModifierMessage.RespondsToMessage(pName, pPayload))
		{
			gameStateModifierMessage = new WeeklyLevelsGameStateModifierMessage(pName, pPayload);
		}
        else if (DailyCrateGameStateModifierMessage.RespondsToMessage(pName, pPayload))
        {
            gameStateModifierMessage = new DailyCrateGameStateModifierMessage(pName, pPayload);
        }
        else if (PurchasedCrateGameStateModifierMessage.RespondsToMessage(pName, pPayload))
        {
            gameStateModifierMessage = new PurchasedCrateGameStateModifierMessage(pName, pPayload);
        }
        else if (TierInfoGameStateModifierMessage.RespondsToMessage(pName, pPayload))
        {
            gameStateModifierMessage = new TierInfoGameStateModifierMessage(pName, pPayload);
        }
        else if (InitialConfigGameStateModifierMessage.RespondsToMessage(pName, pPayload))
        {
            gameStateModifierMessage = new InitialConfigGameStateModifierMessage(pName, pPayload);
        }
        else if (IngameCrateGameStateModifierMessage.RespondsToMessage(pName, pPayload))
        {
            gameStateModifierMessage = new IngameCrateGameStateModifierMessage(pName, pPayload);
        }
        else if (ExtraShotPriceChangeGameStateModifierMessage.RespondsToMessage(pName, pPayload))
        {
            gameStateModifierMessage = new ExtraShotPriceChangeGameStateModifierMessage (pName, pPayload);
        }
        else if (ExtraShotConfigurationGameStateModifierMessage.RespondsToMessage(pName, pPayload))
        {
            gameStateModifierMessage = new ExtraShotConfigurationGameStateModifierMessage (pName, pPayload);
        }
        else if(LevelParametersGameStateModifierMessage.RespondsToMessage(pName, pPayload))
        {
            gameStateModifierMessage = new LevelParametersGameStateModifierMessage(pName, pPayload);
        }
        else if(PurchasesGameStateModifierMessage.RespondsToMessage(pName, pPayload))
        {
            gameStateModifierMessage = new PurchasesGameStateModifierMessage(pName, pPayload);
        }
        else if(SuggestionsPerLevelGameStateModifierMessage.RespondsToMessage(pName, pPayload))
        {
            gameStateModifierMessage = new SuggestionsPerLevelGameStateModifierMessage(pName, pPayload);
        }

        // Null means no type matched. MessageFactory treats that as a signal to try the next
        // factory, not as an error.
        return gameStateModifierMessage;
    }
}
