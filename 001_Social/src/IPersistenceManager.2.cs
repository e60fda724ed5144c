/*
 * Key-value persistence: getters take a default and deliver their result through a callback,
 * setters return nothing, and inventory-update listeners can be added.
 */
using System;

public interface IPersistenceManager
{
	void GetStringValue(string pItemKey, string pDefaultStr, Action<string> pCallback);
	void GetIntValue(string pItemKey, int pDefaultValue, Action<int> pCallback);
	void SetIntValue(string pItemKey,int pValue);
	void SetStringValue(string pItemKey,string pValue);
	void AddInventoryUpdateListener(Action<bool> pListener);
}
