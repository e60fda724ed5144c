/// <summary>
/// Click-area action that takes a store item id from the "item" key of its JSON data and sends the
/// menu to a matching store screen.
/// </summary>
public class OpenStoreAction : ClickAreaAction
{
	private string _itemId;
	public OpenStoreAction (string pData) : base(pData,ClickAreaAction.ActionType.ActionTypeOpenStore)
	{
        var action = FPLMiniJsonExtensions.hashtableFromJson(pData);
		string store = action["item"] as string;
		_itemId = store;
	}
	
	public string ItemId
	{
		get
		{
			return _itemId;
		}
	}
	
	public void GoToStoreScreen(MenuManager menuManager){
		BoostStoreData boostData = null;

		// Only "super_suit_boost" maps to a boost; any other id, a null id, or a boost that is not
		// found leads to the basic store screen.
		switch(_itemId){
		case "super_suit_boost":
			boostData = InventoryManager.Singleton.GetBoost(Character.POWERUPS_TYPE.SUPER_SUIT);
			break;
		}
		if(boostData != null){
			// The boost is preselected through SendMessage on the new screen once Goto hands it
			// over.
			menuManager.Goto(MenuManager.Screens.POLAR_CAVE_SCREEN_TUBES, (newScreen) => { 
				newScreen.SendMessage("PreselectBoost", boostData.id);
			});
		}else{
			menuManager.Goto(MenuManager.Screens.POLAR_CAVE_SCREEN_BASIC, null);
		}
	}
	
	public override void PerformAction ()
	{
		base.PerformAction ();
	}
	
	public override string ToString ()
	{
		return string.Format ("[OpenStoreAction: ItemId={0}]", ItemId);
	}
}
